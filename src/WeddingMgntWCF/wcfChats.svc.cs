using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using ErrorHandler;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace WeddingMgntWCF
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public partial class wcfChats : IwcfChats
    {
    }
}
