using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Every table DataManager loads parses from Resources/Data: each has its file, and no data line of it is left out.
public class TablesTest : InProcessTest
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
			// a missing table loads empty and a row that does not parse is left out: each table has its file, and a
			// fresh load of it has a row for each data line
			Type row = table.GetType().IsGenericType ? table.GetType().GetGenericArguments().Last() : table.GetType().GetElementType();
			if (row.IsGenericType || row.IsInterface)
				continue;
			string file = Path.Combine(EngineHost.ResourcesPath, "Data", row.Name + ".csv");
			Assert.True(File.Exists(file), "no table " + row.Name);
			ICollection rows = (ICollection)typeof(CSVTools).GetMethod("LoadAndAnalyse").MakeGenericMethod(row).Invoke(null, new object[] { row.Name, true });
			Assert.True(File.ReadAllLines(file).Skip(3).Count(l => l.Length > 0) == rows.Count, "rows of " + row.Name + " left out");
		}
	}
}
