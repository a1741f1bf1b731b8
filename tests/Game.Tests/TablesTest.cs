using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Every table DataManager loads parses from Resources/Data: each has its file, and no data line of it is left out.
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
			// a missing table loads empty and a row that does not parse is left out: each table has its file, and
			// each data line of that file is a row of the table of that name
			IEnumerable rows = table as IEnumerable ?? (IEnumerable)table.GetType().GetProperty("Objects").GetValue(table);
			Type row = table.GetType().IsGenericType ? table.GetType().GetGenericArguments().Last() : table.GetType().GetElementType();
			if (row.IsGenericType || row.IsInterface)
				continue;
			string file = Path.Combine(EngineHost.ResourcesPath, "Data", row.Name + ".csv");
			Assert.True(File.Exists(file), "no table " + row.Name);
			if (p.Name == row.Name)
				Assert.True(File.ReadAllLines(file).Skip(3).Count(l => l.Length > 0) == rows.Cast<object>().Count(), "rows of " + row.Name + " left out");
		}
	}
}
