/*
 * Builds the WCF host for services activated through this factory. The host uses the second base
 * address when more than one is supplied, and the first otherwise. It then adds a WSHttpBinding
 * endpoint on every supplied address for the wfFaxAgent contract.
 */
using System;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace SelreLio.App_Code
{
    /// <summary>
    /// Summary description for FXWHost
    /// </summary>
    public class FXWHost : ServiceHostFactory
    {
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            ServiceHost serviceHost;

            if (baseAddresses.Length > 1)
            {
                // For example, with addresses A and B, the host's base address is B, but endpoints
                // are still added on both A and B below.
                serviceHost = new ServiceHost(serviceType, new Uri[] { baseAddresses[1] });
            }
            else
            {
                serviceHost = new ServiceHost(serviceType, new Uri[] { baseAddresses[0] });
            }

            foreach (Uri baseAddress in baseAddresses)
            {
                // Uses message-level security, and the true argument enables reliable sessions.
                // Each binding is named after the service type.
                WSHttpBinding wsHttpBinding = new WSHttpBinding(SecurityMode.Message, true);
                wsHttpBinding.Name = serviceType.Name;
                serviceHost.AddServiceEndpoint(
                    "SelreLio.WebServices.wfFaxAgent",
                    wsHttpBinding , baseAddress);
            }

            return serviceHost;
        }
    }
}
