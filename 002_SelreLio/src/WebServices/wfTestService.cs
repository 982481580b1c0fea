/*
 * Defines a duplex WCF contract: clients add messages and subscribe or unsubscribe, and the
 * service calls them back one-way with a message and a timestamp.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SelreLio.WebServices
{
    [ServiceContract(CallbackContract = typeof(IwfTestCallback))]
    public interface IwfTest
    {
        [OperationContract]
        void AddMessage(string message);

        [OperationContract]
        bool Subscribe();

        [OperationContract]
        bool Unsubscribe();
    }

    public interface IwfTestCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnMessageAdded(string message, DateTime timestamp);
    }
}
