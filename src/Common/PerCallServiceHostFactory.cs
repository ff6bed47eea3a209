using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace WeddingMgntWCF
{
    /// <summary>
    /// Hosts each service (named in its .svc file) with a new instance per request, as .NET's WCF does for
    /// these session-less endpoints; Mono's otherwise keeps one instance, and its request values, across requests.
    /// </summary>
    public class PerCallServiceHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            ServiceHost host = new ServiceHost(GetType().Assembly.GetType(constructorString, true), baseAddresses);
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.PerCall;
            return host;
        }
    }
}
