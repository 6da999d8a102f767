/*
 * Internal factory and method-call delegates, plus three wrapper interfaces that each expose the
 * underlying list, collection or dictionary behind a non-generic view.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();

	public delegate object D1();

	internal interface IWrappedCollection : IList, ICollection, IEnumerable
	{
		object UnderlyingCollection { get; }
	}

	internal interface IWrappedDictionary : IDictionary, ICollection, IEnumerable
	{
		object UnderlyingDictionary { get; }
	}

	internal interface IWrappedList : IList, ICollection, IEnumerable
	{
		object UnderlyingList { get; }
	}

	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
