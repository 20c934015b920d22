/*
 * WCF client proxy for the Facebook authentication contract, bound to a fixed service path under
 * the injected base URL. Its calls go to Channel, which CreateChannel in
 * FacebookAuthenticationServiceClientChannel.cs builds.
 */
using System;
using NorroTo.Core.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Collections.ObjectModel;
using System.Reflection;
using VeldeLin.Core;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class FacebookAuthenticationServiceClient : ClientBase<IFacebookAuthenticationService>, IFacebookAuthenticationService 
	{
		
		    public FacebookAuthenticationServiceClient(IUnityContainer container, [Dependency("BaseUrl")]string baseUrl, [Dependency("BaseBinding")]Binding binding) :
				    base(binding, new EndpointAddress(String.Concat(baseUrl, "/Modules/Sg.AppService/FacebookAuthenticationService.svc")))
		    {
                // Behaviors is read by reflection from the endpoint's runtime type.
                // GetDeclaredProperty sees only properties declared on that exact type, so if the
                // type does not declare it, GetValue is called on null and throws.
                var messageInspector = container.Resolve<MessageHeaderInserterBehavior>();
                ((KeyedCollection<Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(messageInspector);            
        }

        public ApplicationProfileData GetFaceBookProfile(string token)
        {
            return Channel.GetFaceBookProfile(token);
        }
    }
}
