/*
 * Holds an arbitrarily large integer property whose start value is parsed from a config row and
 * then replaced by any value saved under the property's name. Change adds a delta, notifies
 * listeners with the delta and new total, then saves under the same key that Load reads.
 */
using System.Numerics;
using UnityEngine;


public class BigIntegerProperty :IProperty
{
	public PropertyConfigCsv csv;
	
	BigInteger _current;
	
	public BigIntegerProperty(PropertyConfigCsv csv)
	{
		this.csv = csv;
		this._current = BigInteger.Parse(csv.current);
		// Load runs after the parse, so a stored value overrides the config default.
		Load();
	}
	
	public string Name => csv.propertyName;
	
	object IProperty.Current
	{
		get { return _current; }
		set { _current = (BigInteger)value; }
	}

	public void Change(object count)
	{
		var change = (BigInteger) count;
		_current += change;
		OnChange?.Invoke(change, _current);
		Save();
	}

	public System.Action<object,object> OnChange{get;set;}

	public bool HasMax()
	{
		return csv.hasMax;
	}
	public bool HasMin()
	{
		return csv.hasMin;
	}
	
	object IProperty.Min
	{
		get { return null; }
	}

	object IProperty.Max
	{
		get { return null; }
	}

	public override string ToString()
	{
		return BigIntegerUnitCsv.instance.Big2Str(this._current);
	}
	
	
	void Save()
	{
		LocalConfigXML.Instance.Write(Name, _current.ToString());
	}
	void Load()
	{
		if (!LocalConfigXML.Instance.HasKey(Name))
			return;
		LocalConfigXML.Instance.Read(Name, out string value);
		_current = BigInteger.Parse(value);
	}
}
