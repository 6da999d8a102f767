/*
 * Serialization contracts: resolving a contract per type, reading and writing a member value on a
 * target, and an object constructor taking a params array.
 */
using System;

namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract(Type type);
	}

	internal interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}

	public interface IValueProvider
	{
		void SetValue(object target, object value);
		object GetValue(object target);
	}

	public delegate object ObjectConstructor<T>(params object[] args);
}
