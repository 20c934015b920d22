/*
 * WCF proxy for the shopping cart view contract, at a fixed path under the injected base URL. It
 * attaches the container's header behavior to its endpoint, then forwards Count, Find and Get
 * unchanged to the channel made in ShoppingCartViewServiceClientChannel.cs.
 */
using System;
using VeldeLin.Sc.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using System.ServiceModel;
using Fs.SmartClient.Client;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Collections.Generic;
using Alrato.Core.Data;
using VeldeLin.Sc;
namespace NorroTo.Core.ServiceClient
{
	public partial class ShoppingCartViewServiceClient : ClientBase<IShoppingCartViewService>, IShoppingCartViewService 
	{
		
		    public ShoppingCartViewServiceClient(IUnityContainer container, [Dependency("BaseUrl")]string baseUrl, [Dependency("BaseBinding")]Binding binding) :
				    base(binding, new EndpointAddress(String.Concat(baseUrl, "/Modules/Sc.AppService/ShoppingCartViewService.svc")))
		    {
                // Each proxy instance owns its own Endpoint, so the behavior is added once per
                // instance. A second Add of the same type on that collection would throw.
                var messageInspector = container.Resolve<MessageHeaderInserterBehavior>();
                ((KeyedCollection<Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(messageInspector);            
        }

        public int Count(ShoppingCartViewCriteria searchCriteria)
        {
            return Channel.Count(searchCriteria);
        }

        public IList<ShoppingCartViewData> Find(ShoppingCartViewCriteria searchCriteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.Find(searchCriteria, sortingCriteria, pagingCriteria);
        }

        public ShoppingCartViewData Get(Guid id)
        {
            return Channel.Get(id);
        }
    }
}
