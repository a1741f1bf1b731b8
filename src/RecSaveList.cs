/*
 * Web reply carrying the server's save entries; the list starts empty rather than null.
 */
using System.Collections.Generic;

public class RecSaveList : RecWebBase
{
    public List<SaveListInfo> SaveList = new List<SaveListInfo>();
}
