/*
 * Gives the client synchronous access to the remote message-center service over WCF, including
 * per-user counts, paged message lists, and opening or removing a message. The constructor sets
 * the endpoint from a base URL and attaches a header-inserting behavior resolved from Unity.
 * Public methods forward to Channel, which ClientBase builds through the CreateChannel override.
 * The nested channel sends each operation by name with BeginInvoke, blocks until its callback
 * signals a manual-reset event, then calls EndInvoke to obtain the result or the error.
 */
namespace NorroTo.Core.ServiceClient
{
#region Namespaces
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using Alrato.Core.Data;
using Fs.SmartClient.Client;
using NorroTo.Core.AppServiceContract;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
#endregion
public class MessageCenterServiceClient : ClientBase<IMessageCenterService>, IMessageCenterService
{
     /// <summary>
     /// baseUrl is concatenated with the service path unchanged, so a trailing slash on baseUrl
     /// doubles the slash before Modules.
     /// </summary>
     public MessageCenterServiceClient(
          IUnityContainer container,
          [Dependency("BaseUrl")] string baseUrl,
          [Dependency("BaseBinding")] Binding binding)
          : base(binding, new EndpointAddress(baseUrl + "/Modules/Rennotia.AppService/MessageCenterService.svc"))
     {
          // Behaviors is fetched through reflection on the endpoint's runtime type, where
          // GetDeclaredProperty finds only properties declared on that type. Attaching the
          // behavior in the constructor places it on the endpoint before any call reaches Channel.
          var behavior = container.Resolve<MessageHeaderInserterBehavior>();
          ((ICollection<IEndpointBehavior>)Endpoint.GetType().GetTypeInfo().GetDeclaredProperty("Behaviors").GetValue(Endpoint)).Add(behavior);
     }
     public int Count(string userCode)
     {
          return Channel.Count(userCode);
     }
     public int CountUnread(string userCode)
     {
          return Channel.CountUnread(userCode);
     }
     public IList<NotificationMessageData> GetAllMessages(string userCode, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
     {
          return Channel.GetAllMessages(userCode, sortingCriteria, pagingCriteria);
     }
     public NotificationMessageData OpenMessage(Guid messageId)
     {
          return Channel.OpenMessage(messageId);
     }
     public void Remove(Guid messageId)
     {
          Channel.Remove(messageId);
     }
     /// <summary>
     /// ClientBase calls this on first use of Channel, so all the forwarding methods above run
     /// through MessageCenterServiceClientChannel.
     /// </summary>
     protected override IMessageCenterService CreateChannel()
     {
          return new MessageCenterServiceClientChannel(this);
     }
     private class MessageCenterServiceClientChannel : ChannelBase<IMessageCenterService>, IMessageCenterService
     {
          public MessageCenterServiceClientChannel(ClientBase<IMessageCenterService> client) : base(client)
          {
          }
          /// <summary>
          /// name is the contract operation name, and list must hold arguments in contract order;
          /// both are passed again to EndInvoke so it can match the call. The callback stores the
          /// IAsyncResult before setting the event, so ar is ready when WaitOne returns.
          /// </summary>
          private T1 GenericInvokeReturn<T1>(String name, params object[] list)
          {
               var ar = default(IAsyncResult);
               var evt = new ManualResetEvent(false);
               BeginInvoke(
                   name,
                   list,
                   t =>
                   {
                        ar = t;
                        evt.Set();
                   },
                   null);
               evt.WaitOne();
               // The reply is cast from object to T1; a null reply with T1 as Int32 fails here.
               return (T1)EndInvoke(name, list, ar);
          }
          /// <summary>
          /// This is the no-result form. EndInvoke is still required, because it completes the call
          /// and raises any error from the service.
          /// </summary>
          private void GenericInvoke(String name, params object[] list)
          {
               var ar = default(IAsyncResult);
               var evt = new ManualResetEvent(false);
               BeginInvoke(
                   name,
                   list,
                   t =>
                   {
                        ar = t;
                        evt.Set();
                   },
                   null);
               evt.WaitOne();
               EndInvoke(name, list, ar);
          }
          public IList<NotificationMessageData> GetAllMessages(string userCode, SortingCriteria sortingCriteria, PagingCriteria pagingCriteria)
          {
               return GenericInvokeReturn<IList<NotificationMessageData>>("GetAllMessages", userCode, sortingCriteria, pagingCriteria);
          }
          public int Count(string userCode)
          {
               // The user code is the only argument; the reply is unboxed to Int32 in
               // GenericInvokeReturn.
               return GenericInvokeReturn<Int32>("Count", userCode);
          }
          public int CountUnread(string userCode)
          {
               return GenericInvokeReturn<Int32>("CountUnread", userCode);
          }
          public NotificationMessageData OpenMessage(Guid messageId)
          {
               // The Guid is boxed as the single argument of OpenMessage.
               return GenericInvokeReturn<NotificationMessageData>("OpenMessage",  messageId);
          }
          public void Remove(Guid messageId)
          {
               GenericInvoke("Remove",  messageId);
          }
     }
}
}
