/*
 * Setting enums for the JSON serializer and a line-info interface; three enums carry [Flags], so
 * their members can be combined bitwise.
 */
using System;

namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default = 0,
		AllowNonPublicDefaultConstructor = 1,
	}

	[Flags]
	public enum DefaultValueHandling
	{
		Include = 0,
		Ignore = 1,
		Populate = 2,
		/// <summary>
		/// IgnoreAndPopulate is 3, the Ignore and Populate bits together.
		/// </summary>
		IgnoreAndPopulate = 3,
	}

	public enum Formatting
	{
		None = 0,
		Indented = 1,
	}

	public interface IJsonLineInfo
	{
		bool HasLineInfo();
		int LineNumber { get; }
		int LinePosition { get; }
	}

	public enum MemberSerialization
	{
		OptOut = 0,
		OptIn = 1,
	}

	public enum MissingMemberHandling
	{
		Ignore = 0,
		Error = 1,
	}

	public enum NullValueHandling
	{
		Include = 0,
		Ignore = 1,
	}

	public enum ObjectCreationHandling
	{
		Auto = 0,
		Reuse = 1,
		Replace = 2,
	}

	[Flags]
	public enum PreserveReferencesHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		/// <summary>
		/// All is 3, Objects and Arrays combined.
		/// </summary>
		All = 3,
	}

	public enum ReferenceLoopHandling
	{
		Error = 0,
		Ignore = 1,
		Serialize = 2,
	}

	public enum Required
	{
		Default = 0,
		AllowNull = 1,
		Always = 2,
	}

	[Flags]
	public enum TypeNameHandling
	{
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		/// <summary>
		/// All is 3, Objects | Arrays, so it does not include Auto, which is bit 4.
		/// </summary>
		All = 3,
	}
}
