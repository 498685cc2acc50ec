/*
 * Hierarchical store of named int records, with bools kept as 1 and 0. A name like a/b/c walks
 * child libraries a then b, creating missing ones, and uses record c in the last; the static
 * Global methods act on one shared root. Absent records read 0.
 */
using System.Collections.Generic;
using System;

public class RecordsLibrary
{	
	private static RecordsLibrary globalRecord = new RecordsLibrary();
	public static int GlobalValueOfInt(string record)
	{
		return globalRecord.LookUp(record);
	}
	
	public static bool GlobalValueOfBool(string record)
	{
		// Only exactly 1 reads true; a stored 2 from the int overload reads false.
		return globalRecord.LookUp(record) == 1;
	}
	
	public static bool GlobalContains(string record)
	{
		return globalRecord.Contains(record);
	}
	
	public static void GlobalSet(string record, int val)
	{
		string resultRecord;
		
		RecordsLibrary lib = globalRecord.LookUpLib(record, out resultRecord);
		
		lib.SetRecord(resultRecord, val);
	}
	
	public static void GlobalSet(string record, bool val)
	{
		globalRecord.Set(record, val ? 1 : 0);
	}
	
	private Dictionary<string, RecordsLibrary> _childLibs = new Dictionary<string, RecordsLibrary>();
	
	private Dictionary<string, int> _records = new Dictionary<string, int>();
	
	//Probably not required. But hey.
	public RecordsLibrary()
	{
	}
	
	public int ValueOfInt(string record)
	{
		return LookUp (record);
	}
	
	public bool ValueOfBool(string record)
	{
		return LookUp (record) == 1;
	}
	
	public bool Contains(string record)
	{
		try
		{
			string recordOnly;
			
			// LookUpLib creates missing path levels, so Contains on a/b leaves an empty library a
			// behind.
			return LookUpLib(record, out recordOnly)._records.ContainsKey(recordOnly);
		}
		catch (RecordNotFoundException)
		{
			return false;
		}
	}
	
	public void Set(string record, int val)
	{
		string resultRecord;
		
		RecordsLibrary lib = LookUpLib(record, out resultRecord);
		
		lib.SetRecord(resultRecord, val);
	}
	
	public void Set(string record, bool val)
	{
		Set(record, val ? 1 : 0);
	}
	
	protected void SetRecord(string record, int val)
	{
		if (_records.ContainsKey(record))
		{
			_records[record] = val;
		}
		else
		{
			_records.Add(record, val);
		}
	}
	
	protected int LookUp(string lookUpString)
	{
		string recordOnly;
	
		RecordsLibrary lib = LookUpLib(lookUpString, out recordOnly);
		
		return lib.LookUpRecord(recordOnly);
	}
	
	protected int LookUpRecord(string recordName)
	{
		// An absent name yields 0, the same as a stored 0; Contains tells them apart.
		return _records.ContainsKey(recordName) ? _records[recordName] : 0;
	}
	
	protected RecordsLibrary LookUpLib(string lookUpString, out string recordByItself)
	{
		//found a forward slash before the last item in the lookup string
		if (lookUpString.Contains("/"))
		{
			// Splits at the first slash: for a/b/c, nextRecord is a and furtherRecord is b/c,
			// which recurses.
			int index = lookUpString.IndexOf('/');
			
			string nextRecord = lookUpString.Substring(0, index);
			
			string furtherRecord = lookUpString.Substring(index + 1);
			
			if (_childLibs.ContainsKey(nextRecord))
			{
				try
				{
					return _childLibs[nextRecord].LookUpLib(furtherRecord, out recordByItself);
				}
				catch (RecordNotFoundException rfne)
				{
					// Rewraps the exception with this level's name as it passes up through each
					// library.
					throw new RecordNotFoundException(rfne.ToString() + "\\n" + nextRecord + " was okay") ;
				}
			}
			else
			{
				_childLibs.Add (nextRecord, new RecordsLibrary());
				
				return _childLibs[nextRecord].LookUpLib(furtherRecord, out recordByItself);
			}
		}
		else //the mechanism to look up children; a record that doesn't exist yet is added by SetRecord and read as 0 by LookUpRecord
		{
			// With no slash the whole string is the record name inside this library.
			recordByItself = lookUpString;
			
			return this;
		}
	}
}

/// <summary>
/// Exception type that Contains catches and LookUpLib rewraps at each path level.
/// </summary>
public class RecordNotFoundException : Exception
{
	public RecordNotFoundException(string exceptionText) : base(exceptionText)
	{
		//do nothing
	}
}
