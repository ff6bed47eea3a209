/*
 * Declares the JSON POST endpoint Budgets. Its bare request body maps directly onto BudgetInfo, a
 * single-member wrapper carrying encryptedJson, and the method's string result is returned as
 * JSON.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfBudget
    {
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "Budgets", RequestFormat = WebMessageFormat.Json,
            ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Budgets(BudgetInfo objBudget);
    }

    [DataContract]
    public class BudgetInfo
    {
        [DataMember]
        public string encryptedJson { get; set; }
    }
}
