/*
 * How to treat a schema with no id, plus a validation event handler delegate.
 */
namespace Newtonsoft.Json.Schema
{
	public enum UndefinedSchemaIdHandling
	{
		None = 0,
		UseTypeName = 1,
		UseAssemblyQualifiedName = 2,
	}

	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
