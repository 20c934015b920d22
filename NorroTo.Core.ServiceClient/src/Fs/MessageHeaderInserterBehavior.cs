/*
 * A WCF client endpoint behavior that registers itself as a message inspector. Before each
 * outgoing request, it copies the token from the Unity container into a SOAP header. The container
 * is read on every send rather than at construction, so a token registered after the proxy is
 * built is still picked up. Replies pass through unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Unity;

namespace Fs.SmartClient.Client
{
    /// <summary>
    /// Adds the logged-in user's token as the "UserProfileToken" header to every request;
    /// nothing while no UserProfileToken is registered in the container.
    /// </summary>
    public class MessageHeaderInserterBehavior : IEndpointBehavior, IClientMessageInspector
    {
        /// <summary>
        /// A header is matched by both name and namespace, so the receiving side must use this
        /// exact pair.
        /// </summary>
        private const string HeaderName = "UserProfileToken";
        private const string HeaderNamespace = "urn:Fs.SmartClient.Client";

        private readonly IUnityContainer container;

        public MessageHeaderInserterBehavior(IUnityContainer container)
        {
            this.container = container;
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (container.IsRegistered<UserProfileToken>())
            {
                var token = container.Resolve<UserProfileToken>();
                request.Headers.Add(MessageHeader.CreateHeader(HeaderName, HeaderNamespace, token.Token));
            }
            // No correlation state is needed, because AfterReceiveReply does nothing.
            return null;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Adding the inspector here is what makes BeforeSendRequest run. WCF applies the
            // behavior when the channel is built, so it must be on the endpoint before that
            // happens.
            clientRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
