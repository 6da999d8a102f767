/*
 * Change-notification contracts: two interfaces each expose one event, typed by handler delegates
 * declared here that take a sender and an event-args object; the action enum names five kinds of
 * collection change.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}

	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}

	public enum NotifyCollectionChangedAction
	{
		Add = 0,
		Remove = 1,
		Replace = 2,
		Move = 3,
		Reset = 4,
	}

	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
