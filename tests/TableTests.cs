/*
 * Checks that DataTable.InitializeTable turns an XML string into the rows that
 * Table<AccountLevelTableData> serves by ID and by Name, and that a failed load keeps the rows
 * already loaded.
 */
using Xunit;

// The data tables every screen reads: XML into Table<T>, looked up by ID and by name.
public class TableTests
{
	const string Levels = "<AccountLevelTable><AccountLevels>"
		+ "<AccountLevel ID=\"1\" Name=\"one\" Level=\"1\" HeroInventory=\"30\" />"
		+ "<AccountLevel ID=\"2\" Name=\"two\" Level=\"2\" HeroInventory=\"35\" />"
		+ "</AccountLevels></AccountLevelTable>";

	[Fact]
	public void ATableLoadsFromItsXmlAndIsFoundByIdAndName()
	{
		Assert.True(DataTable.InitializeTable(Levels, "AccountLevelTable"));
		Assert.Equal(2, Table<AccountLevelTableData>.Count);
		Assert.Equal(35, Table<AccountLevelTableData>.GetProperty(2).HeroInventory);
		Assert.Equal(1, Table<AccountLevelTableData>.GetProperty("one").Level);
		// An ID with no row gives null rather than throwing.
		Assert.Null(Table<AccountLevelTableData>.GetProperty(99));
		Assert.Equal(2, AccountLevelTable.GetAccountLevelData(2).Level);
	}

	[Fact]
	public void BrokenXmlOrAnUnknownTableIsRefusedAndLeavesTheRowsLoaded()
	{
		Assert.True(DataTable.InitializeTable(Levels, "AccountLevelTable"));
		// This XML breaks off mid-document, and the next call names a table the loader does not
		// know. Both return false, and the count still reads the two rows from the first load.
		Assert.False(DataTable.InitializeTable("<AccountLevelTable><AccountLevels>", "AccountLevelTable"));
		Assert.False(DataTable.InitializeTable(Levels, "NoSuchTable"));
		Assert.Equal(2, Table<AccountLevelTableData>.Count);
	}
}
