using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace NorroTo.Lf.SmartClient.Libs
{
	// <Summary>
	//      Automatically invokes collection's Replace event whenever one of its items
	//      changed. Makes the observablecollection to truly observable.
	// </Summary>
	// <typeparam name="T">Type of the collection items</typeparam>
	public class TrulyObservableCollection<T> : ObservableCollection<T> where T : INotifyPropertyChanged
	{
		public TrulyObservableCollection()
			: base()
		{
			// Hooked in the constructor, so every later add, including the IEnumerable
			// constructor's, subscribes to its items.
			CollectionChanged += FullObservableCollectionCollectionChanged;
		}

		public TrulyObservableCollection(System.Collections.Generic.IEnumerable<T> pItems)
			: this()
		{
			foreach (var item in pItems)
			{
				// Added one at a time so each raises CollectionChanged and gets subscribed.
				this.Add(item);
			}
		}

		private void FullObservableCollectionCollectionChanged(object sender,
				   System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems != null)
			{
				foreach (Object item in e.NewItems)
				{
					((INotifyPropertyChanged)item).PropertyChanged += ItemPropertyChanged;
				}
			}
			if (e.OldItems != null)
			{
				// Removed items are unsubscribed so they stop raising changes through this
				// collection.
				foreach (Object item in e.OldItems)
				{
					((INotifyPropertyChanged)item).PropertyChanged -= ItemPropertyChanged;
				}
			}
		}

		protected override void ClearItems()
		{
			// Clear raises Reset without OldItems, so the items are unsubscribed here.
			foreach (T item in this)
			{
				item.PropertyChanged -= ItemPropertyChanged;
			}
			base.ClearItems();
		}

		private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An item's change is reported as a Replace of the item with itself at its index, so
			// bound lists refresh that row.
			NotifyCollectionChangedEventArgs reset = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, this.IndexOf((T)sender));
			OnCollectionChanged(reset);
		}
	}
}
