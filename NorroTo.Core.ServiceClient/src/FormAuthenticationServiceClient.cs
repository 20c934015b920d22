/*
 * WCF proxy for the form authentication contract, reached at a fixed path under the injected base
 * URL, and it also serves as IAuthenticationService. The constructor first attaches the
 * container's header behavior to the endpoint. Each method then forwards its arguments unchanged
 * to Channel, the object built by CreateChannel in FormAuthenticationServiceClientChannel.cs.
 */
using System;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Collections.ObjectModel;
using System.Reflection;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class FormAuthenticationServiceClient : ClientBase<IFormAuthenticationService>, IFormAuthenticationService, IAuthenticationService
	{
		
		    public FormAuthenticationServiceClient(IUnityContainer container, [Dependency("BaseUrl")]string baseUrl, [Dependency("BaseBinding")]Binding binding) :
				    base(binding, new EndpointAddress(String.Concat(baseUrl, "/Modules/Core.AppService/FormAuthenticationService.svc")))
		    {
                // The behavior goes into the endpoint's own Behaviors collection, fetched by
                // reflection. That collection is a KeyedCollection keyed by Type, so a second
                // behavior of the same type is rejected with an ArgumentException.
                var messageInspector = container.Resolve<MessageHeaderInserterBehavior>();
                ((KeyedCollection<Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(messageInspector);            
        }

        public UserProfile GetCurrentUserProfile(bool isThrowEx)
        {
            return Channel.GetCurrentUserProfile(isThrowEx);
        }

        public void Logout()
        {
            Channel.Logout();
        }

        public LoginResult Login(string login1, string password, string realm)
        {
            return Channel.Login(login1, password, realm);
        }

        public LoginResult Login(string login1, string password, AuthType authType, string realm)
        {
            return Channel.Login(login1, password, authType, realm);
        }

        public LoginResult LoginWithToken(string token, string realm)
        {
            return Channel.LoginWithToken(token, realm);
        }

        public LoginResult LoginWithToken(string token, AuthType authType, string realm)
        {
            return Channel.LoginWithToken(token, authType, realm);
        }

        /// <summary>
        /// Omitting authType sends default(AuthType), the enum value whose underlying number is
        /// zero.
        /// </summary>
        public bool CheckPasswordExpire(string loginName, AuthType authType = default(AuthType))
        {
            return Channel.CheckPasswordExpire(loginName, authType);
        }
    }
}
