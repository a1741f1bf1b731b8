/*
 * Holds one row with an Id, a description and a JSON text, each marked with CsvColumn.
 */
using UnityEngine;


[System.Serializable]
public class UserInitData : DataBase
{
	[CsvColumn]public int Id{get; set;} 
			
	[CsvColumn]public string Descript{get; set;} 
			
	[CsvColumn]public string JsonData{get; set;} 
		        

}
