/*
 * WCF proxy for the product group contract, whose service lives under a fixed path below the
 * injected base URL. The constructor attaches the container's header behavior to the endpoint.
 * Every other member forwards its arguments unchanged to Channel, created by CreateChannel in
 * ProductGroupServiceClientChannel.cs, which turns each call into a blocking named operation.
 */
using System;
using VeldeLin.En.AppServiceContract;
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
using NorroTo.Core.AppServiceContract;
using VeldeLin.Core;
using VeldeLin.Core.AppServiceContract;
namespace NorroTo.Core.ServiceClient
{
	
	
	public partial class ProductGroupServiceClient : ClientBase<IProductGroupService>, IProductGroupService 
	{
		
		    public ProductGroupServiceClient(IUnityContainer container, [Dependency("BaseUrl")]string baseUrl, [Dependency("BaseBinding")]Binding binding) :
				    base(binding, new EndpointAddress(String.Concat(baseUrl, "/Modules/En.AppService/ProductGroupService.svc")))
		    {
                // Each new proxy gets whatever instance the container's registration for
                // MessageHeaderInserterBehavior yields.
                var messageInspector = container.Resolve<MessageHeaderInserterBehavior>();
                ((KeyedCollection<Type, IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(messageInspector);            
        }


        public void AddProductGroup(ProductGroupUpdateRequest productGroupRequest)
        {
            Channel.AddProductGroup(productGroupRequest);
        }

        /// <summary>
        /// Count takes the same ProductGroupCriteria01 type as the Find methods.
        /// </summary>
        public int Count(ProductGroupCriteria01 SearchCriteria)
        {
            return Channel.Count(SearchCriteria);
        }

        public IList<ProductGroupData01> FindProductGroup01(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindProductGroup01(criteria, sortingCriteria, pagingCriteria);
        }

        public IList<ProductGroupData01> FindProductGroup01WithPurchesOrderNoAndDeliveryNo(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindProductGroup01WithPurchesOrderNoAndDeliveryNo(criteria, sortingCriteria, pagingCriteria);
        }

        /// <summary>
        /// FindProductGroup02 also filters with ProductGroupCriteria01 but returns the
        /// ProductGroupData02 shape.
        /// </summary>
        public IList<ProductGroupData02> FindProductGroup02(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindProductGroup02(criteria, sortingCriteria, pagingCriteria);
        }

        public IList<ProductGroupData01> FindRootProductGroup(ProductGroupCriteria01 criteria, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
        {
            return Channel.FindRootProductGroup(criteria, sortingCriteria, pagingCriteria);
        }

        /// <summary>
        /// Takes no arguments, so the channel sends an empty argument array.
        /// </summary>
        public string GetMainProductGroupCode()
        {
            return Channel.GetMainProductGroupCode();
        }

        public ProductGroupData01 GetProductGroup01(string code)
        {
            return Channel.GetProductGroup01(code);
        }

        public void RemoveProductGroup(string Code)
        {
            Channel.RemoveProductGroup(Code);
        }

        public void UpdateProductGroup(ProductGroupUpdateRequest productGroupDailyRequest)
        {
            Channel.UpdateProductGroup(productGroupDailyRequest);
        }
    }
}
