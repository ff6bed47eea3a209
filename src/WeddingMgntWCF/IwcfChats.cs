/*
 * Declares an empty WCF service contract with no operations.
 */
using System.ServiceModel;

namespace WeddingMgntWCF
{
    [ServiceContract]
    public interface IwcfChats
    {
    }
}
