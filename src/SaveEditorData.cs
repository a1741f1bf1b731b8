/*
 * Rewrites editor CSV tables in the project's Data resources folder or in a design folder derived
 * from the data path. Each method reads the file, splits it on '\n', keeps the first three raw
 * lines as the header, parses each later non-blank line and keeps it unless its key matches the
 * passed rows, then appends the passed rows, joins everything and writes it back. Saved rows
 * therefore end up after the lines that were kept, in the order they were passed. The methods
 * differ in the key that decides which old lines are dropped; DeleteAIStateData appends nothing
 * and also removes rows held in memory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 保存各种data表
/// </summary>
public class SaveEditorData : MonoBehaviour 
{
    /// <summary>
    /// 保存技能数据[包括类型]
    /// </summary>
    public static void SaveSkillData( Dictionary<SkillDataType, List<SkillData>> _datas )
    {
        // outcontent starts as null, and adding a string to null yields that string, so the first
        // line needs no special case.
        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/SkillData.csv";
        string oldContents = MemoryTools.ReadFile( path );
        string[] contentByLine = oldContents.Split( '\n' );
        List<string> lineList = new List<string>();
        for( int i = 0; i < contentByLine.Length; i++ )
        {
            // Splitting on '\n' leaves the '\r' of CRLF files, and trimming it lets blank lines
            // compare equal to the empty string.
            contentByLine[i] = contentByLine[i].Trim( '\n', '\r' );
            if( contentByLine[i] == string.Empty )
                continue;
            // The header test uses the raw line index, counted before blanks are skipped, so a
            // blank among the first three lines leaves fewer header lines, while the fourth raw
            // line is still parsed as data.
            if( i < 3 )
                lineList.Add( contentByLine[i] + "\n" );
            else
            {
                SkillData data = new SkillData();
                MemoryTools.ParseData( data, contentByLine[i].Split( ',' ) );
                bool keepLine = true;
                // An old line is dropped when its Id matches a row in any of the type lists; break
                // leaves only the inner loop, but keepLine stays false.
                foreach( KeyValuePair<SkillDataType, List<SkillData>> item in _datas )
                {
                    for( int j = 0; j < item.Value.Count; j++ )
                    {
                        if( item.Value[j].Id == data.Id )
                        {
                            keepLine = false;
                            break;
                        }
                    }
                }
                if( keepLine )
                {
                    // Split has already removed every '\n', so the Contains test is false and
                    // exactly one newline is appended.
                    lineList.Add( contentByLine[i] + (contentByLine[i].Contains( "\n" ) ? string.Empty : "\n") );
                }
            }
        }

        foreach( KeyValuePair<SkillDataType, List<SkillData>> item in _datas )
        {
            for( int j = 0; j < item.Value.Count; j++ )
            {
                // New rows come from ToString, trimmed and ended with a single '\n', so the joined
                // text has one row per line.
                string newStr = item.Value[j].ToString();
                newStr = newStr.Trim( '\n', '\r' );
                newStr += "\n";
                lineList.Add( newStr );
            }
        }
        foreach( string str in lineList )
        {
            outcontent += str;
        }


        MemoryTools.WriteFile( path, outcontent );
    }
    /// <summary>
    /// 保存技能合成数据[包括类型]
    /// </summary>
    public static void SaveSkillCompData( List<SkillCompData> _datas )
    {
        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/SkillCompData.csv";
        string oldContents = MemoryTools.ReadFile( path );
        string[] contentByLine = oldContents.Split( '\n' );
        List<string> lineList = new List<string>();
        for( int i = 0; i < contentByLine.Length; i++ )
        {
            contentByLine[i] = contentByLine[i].Trim( '\n', '\r' );
            if( contentByLine[i] == string.Empty )
                continue;
            if( i < 3 )
                lineList.Add( contentByLine[i] + "\n" );
            else
            {
                SkillCompData data = new SkillCompData();
                MemoryTools.ParseData( data, contentByLine[i].Split( ',' ) );
                bool keepLine = true;
                // Same pass as SaveSkillData, matched by Id against a single list.
                foreach( SkillCompData item in _datas )
                {
                    if( item.Id == data.Id )
                    {
                        keepLine = false;
                        break;
                    }
                }
                if( keepLine )
                {
                    lineList.Add( contentByLine[i] + (contentByLine[i].Contains( "\n" ) ? string.Empty : "\n") );
                }
            }
        }

        foreach( SkillCompData item in _datas )
        {
            string newStr = item.ToString();
            newStr = newStr.Trim( '\n', '\r' );
            newStr += "\n";
            lineList.Add( newStr );
        }

        foreach( string str in lineList )
        {
            outcontent += str;
        }


        MemoryTools.WriteFile( path, outcontent );
    }

    /// <summary>
    /// 保存AI自定义变量
    /// </summary>
    public static void SaveAISelfDefineVariable(List<AISelfDefineVariable> _datas, int aiId = -1)
    {
        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/AISelfDefineVariable.csv";
        string oldContents = MemoryTools.ReadFile(path);
        string[] contentByLine = oldContents.Split('\n');
        List<string> lineList = new List<string>();
        for (int i = 0; i < contentByLine.Length; i++)
        {
            contentByLine[i] = contentByLine[i].Trim('\n', '\r');
            if (contentByLine[i] == string.Empty)
                continue;
            if (i < 3)
                lineList.Add(contentByLine[i] + "\n");
            else
            {
                AISelfDefineVariable data = new AISelfDefineVariable();
                MemoryTools.ParseData<AISelfDefineVariable>(data, contentByLine[i].Split(','));
                // Example: aiId 5 with a list of rows for AIID 7 drops the old lines of both 5 and
                // 7, and only the passed rows for 7 are written.
                bool keepLine = aiId == -1 || data.AIID != aiId;
                // Keyed by AIID. Every existing line for an AI in the list, or for aiId, is removed,
                // and only the passed rows are written back for it.
                foreach (AISelfDefineVariable item in _datas)
                {
                    if (item.AIID == data.AIID)
                    {
                        keepLine = false;
                        break;
                    }
                }
                if (keepLine)
                {
                    lineList.Add(contentByLine[i] + (contentByLine[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }
        foreach (AISelfDefineVariable item in _datas )
        {
            string newStr = item.ToString();
            newStr = newStr.Trim('\n', '\r');
            newStr += "\n";
            lineList.Add(newStr);
        }

        foreach (string str in lineList)
        {
            outcontent += str;
        }
        MemoryTools.WriteFile(path, outcontent);
    }

    /// <summary>
    /// 保存AI状态数据
    /// </summary>
    public static void SaveAIStateData(List<AIStateData> _datas,int oldAIID = -1)
    {
        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/AIStateData.csv";
        string oldContents = MemoryTools.ReadFile(path);
        string[] contentByLine = oldContents.Split('\n');
        List<string> lineList = new List<string>();
        for (int i = 0; i < contentByLine.Length; i++)
        {
            contentByLine[i] = contentByLine[i].Trim('\n', '\r');
            if (contentByLine[i] == string.Empty)
                continue;
            if (i < 3)
                lineList.Add(contentByLine[i] + "\n");
            else
            {
                AIStateData data = new AIStateData();
                MemoryTools.ParseData<AIStateData>(data, contentByLine[i].Split(','));
                bool keepLine = true;
                // Both branches come down to one rule: an old line is dropped only when its AIId
                // equals oldAIID and the list is not empty. Example: oldAIID 5 with rows for AIId
                // 7 removes the lines for 5, keeps any existing lines for 7 and appends the passed
                // rows; with the default -1 only lines whose AIId is -1 are removed.
                foreach (AIStateData stateData in _datas)
                {
                    if (stateData.AIId == oldAIID)
                    {
                        if (stateData.AIId == data.AIId)
                        {
                            keepLine = false;
                            break;
                        }
                    }
                    else
                    {
                        if (oldAIID == data.AIId)
                        {
                            keepLine = false;
                            break;
                        }
                    }
                }
                if (keepLine)
                {
                    lineList.Add(contentByLine[i] + (contentByLine[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }
        foreach (AIStateData item in _datas)
        {
            string newStr = item.ToString();
            newStr = newStr.Trim('\n', '\r');
            newStr += "\n";
            lineList.Add(newStr);
        }

        foreach (string str in lineList)
        {
            outcontent += str;
        }
        MemoryTools.WriteFile( path, outcontent);
    }
    /// <summary>
    /// 删除AI行为状态
    /// </summary>
    public static void DeleteAIStateData(List<AIStateData> _datas)
    {
        // A null or empty list returns before the file is read, which also keeps _datas[0] below
        // in range.
        if (_datas == null || _datas.Count ==0)
        {
            return;
        }

        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/AIStateData.csv";
        string oldContents = MemoryTools.ReadFile(path);
        string[] contentByLine = oldContents.Split('\n');
        List<string> lineList = new List<string>();
        for (int i = 0; i < contentByLine.Length; i++)
        {
            contentByLine[i] = contentByLine[i].Trim('\n', '\r');
            if (contentByLine[i] == string.Empty)
                continue;
            if (i < 3)
                lineList.Add(contentByLine[i] + "\n");
            else
            {
                AIStateData data = new AIStateData();
                MemoryTools.ParseData<AIStateData>(data, contentByLine[i].Split(','));
                bool keepLine = true;
                // Drops every line whose AIId matches any passed row; nothing is appended
                // afterwards.
                foreach (AIStateData stateData in _datas)
                {
                    if (stateData.AIId == data.AIId)
                    {
                        keepLine = false;
                        break;
                    }
                }
                if (keepLine)
                {
                    lineList.Add(contentByLine[i] + (contentByLine[i].Contains("\n") ? string.Empty : "\n"));
                }
            }
        }

        foreach (string str in lineList)
        {
            outcontent += str;
        }

        MemoryTools.WriteFile(path, outcontent);

        Dictionary<int, AIStateData> map = new Dictionary<int,AIStateData> ();
        // In memory, only the entries that DataManager returns for the first row's AIId are
        // removed from DataManager.AIStateData.
        map = DataManager.GetAIStateDatas(_datas[0].AIId);
        foreach (KeyValuePair<int,AIStateData> item in map)
        {
            DataManager.AIStateData.Remove(item.Value);
        }
    }

    /// <summary>
    /// 保存怪物数据
    /// </summary>
    public static void SaveSpawnerData( List<CharacterSpawnerData> _datas )
    {
        string outcontent = null;
        // The path replaces the /Code/Client/Assets part of the data path with /Design/CopyCsv; if
        // the data path lacks that part, Replace changes nothing and the file lands directly in
        // the Assets folder.
        string path = Application.dataPath.Replace( "/Code/Client/Assets", "/Design/CopyCsv" ) + "/CharacterSpawnerData.csv";
        string oldContents = MemoryTools.ReadFile( path );
        string[] contentByLine = oldContents.Split( '\n' );
        List<string> lineList = new List<string>();
        for( int i = 0; i < contentByLine.Length; i++ )
        {
            contentByLine[i] = contentByLine[i].Trim( '\n', '\r' );
            if( contentByLine[i] == string.Empty )
                continue;
            if( i < 3 )
                lineList.Add( contentByLine[i] + "\n" );
            else
            {
                CharacterSpawnerData data = new CharacterSpawnerData();
                MemoryTools.ParseData( data, contentByLine[i].Split( ',' ) );
                // keepLine never becomes true, so every data line after the header is dropped and the
                // file becomes the header plus the passed list.
                bool keepLine = false;//直接重写数据.
                foreach( CharacterSpawnerData item in _datas )
                {
                    if( item.Id == data.Id )
                    {
                        keepLine = false;
                        break;
                    }
                }
                if( keepLine )
                {
                    lineList.Add( contentByLine[i] + (contentByLine[i].Contains( "\n" ) ? string.Empty : "\n") );
                }
            }
        }

        foreach( CharacterSpawnerData item in _datas )
        {
            // Rows are written with ToEditorString, not ToString.
            string newStr = item.ToEditorString();
            newStr = newStr.Trim( '\n', '\r' );
            newStr += "\n";
            lineList.Add( newStr );
        }

        foreach( string str in lineList )
        {
            outcontent += str;
        }


        MemoryTools.WriteFile( path, outcontent );
    }

    /// <summary>
    /// 保存前后关卡数据
    /// </summary>
    public static void SaveNewLevelData( List<NewLevelData> _datas )
    {
        string outcontent = null;
        string path = Application.dataPath.Replace( "/Code/Client/Assets", "/Design/CopyCsv" ) + "/NewLevelData.csv";
        string oldContents = MemoryTools.ReadFile( path );
        string[] contentByLine = oldContents.Split( '\n' );
        List<string> lineList = new List<string>();
        for( int i = 0; i < contentByLine.Length; i++ )
        {
            contentByLine[i] = contentByLine[i].Trim( '\n', '\r' );
            if( contentByLine[i] == string.Empty )
                continue;
            if( i < 3 )
                lineList.Add( contentByLine[i] + "\n" );
            else
            {
                NewLevelData data = new NewLevelData();
                MemoryTools.ParseData( data, contentByLine[i].Split( ',' ) );
                // As in SaveSpawnerData, no old data line survives; only the header and the passed
                // rows are written.
                bool keepLine = false;//直接重写数据
                foreach( NewLevelData item in _datas )
                {
                    if( item.Id == data.Id )
                    {
                        keepLine = false;
                        break;
                    }
                }
                if( keepLine )
                {
                    lineList.Add( contentByLine[i] + (contentByLine[i].Contains( "\n" ) ? string.Empty : "\n") );
                }
            }
        }

        foreach( NewLevelData item in _datas )
        {
            string newStr = item.ToEditorString();
            newStr = newStr.Trim( '\n', '\r' );
            newStr += "\n";
            lineList.Add( newStr );
        }

        foreach( string str in lineList )
        {
            outcontent += str;
        }


        MemoryTools.WriteFile( path, outcontent );
    }

    /// <summary>
    /// 保存剧情数据
    /// </summary>
    public static void SavePlotDirectorData( List<PlotDirectorData> _datas )
    {
        string outcontent = null;
        string path = Application.dataPath + "/Resources/" + ResourceType.Data.ToString() + "/PlotDirectorData.csv";
        string oldContents = MemoryTools.ReadFile( path );
        string[] contentByLine = oldContents.Split( '\n' );
        List<string> lineList = new List<string>();
        for( int i = 0; i < contentByLine.Length; i++ )
        {
            contentByLine[i] = contentByLine[i].Trim( '\n', '\r' );
            if( contentByLine[i] == string.Empty )
                continue;
            if( i < 3 )
                lineList.Add( contentByLine[i] + "\n" );
            else
            {
                PlotDirectorData data = new PlotDirectorData();
                // Columns are read by position with Util.GetStringArrayFromString, not
                // MemoryTools.ParseData, in this order: Id, PlotId, Descript, NextPlotId, Actor,
                // EventType, EventParam, RightNowToNext. A row with fewer than eight fields, or a
                // non-integer in a numeric column, throws here before the file is written.
                string[] content = Util.GetStringArrayFromString( contentByLine[i] ,',');
                data.Id = int.Parse( content[0] );
                data.PlotId = int.Parse( content[1] );
                data.Descript = content[2];
                data.NextPlotId = int.Parse( content[3] );
                data.Actor = int.Parse( content[4] );
                data.EventType = (StateType) int.Parse( content[5] );
                data.EventParam = content[6];
                data.RightNowToNext = int.Parse(content[7]);
                bool keepLine = true;
                // Matched by PlotId: every old line of a plot that has any row in the list is
                // dropped, so a plot saved with 3 rows over 5 old lines ends with just the 3
                // appended rows. An empty list drops nothing.
                foreach( PlotDirectorData item in _datas )
                {
                    if (item.PlotId == data.PlotId)
                    {
                        keepLine = false;
                        break;
                    }
                }
                if( keepLine )
                {
                    lineList.Add( contentByLine[i] + (contentByLine[i].Contains( "\n" ) ? string.Empty : "\n") );
                }
            }
        }

        foreach( PlotDirectorData item in _datas )
        {
            string newStr = item.ToString();
            newStr = newStr.Trim( '\n', '\r' );
            newStr += "\n";
            lineList.Add( newStr );
        }

        foreach( string str in lineList )
        {
            outcontent += str;
        }


        MemoryTools.WriteFile( path, outcontent );
    }
}
