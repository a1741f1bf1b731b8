using System;
using System.Collections;
using System.Reflection;
using Xunit;

// Every table DataManager loads parses from Resources/Data.
public class TablesTest
{
	[Fact]
	public void EveryTableLoads()
	{
		foreach (PropertyInfo p in typeof(DataManager).GetProperties(BindingFlags.Public | BindingFlags.Static))
		{
			if (!typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && !p.PropertyType.Name.StartsWith("CsvData"))
				continue;
			object table;
			try
			{
				table = p.GetValue(null);
			}
			catch (TargetInvocationException e)
			{
				throw new Exception("table " + p.Name + " does not load", e.InnerException);
			}
			Assert.True(table != null, "table " + p.Name + " is missing");
		}
	}
}
