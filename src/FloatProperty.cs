/*
 * A float game property built from one config row. The constructor parses the row's default, then
 * Load replaces it with a value saved in LocalConfigXML if one exists. Each Change adds the
 * amount, raises OnChange with (delta, new total), and writes the total back, so the stored value
 * always follows the latest change. Min and Max are parsed from the row strings each time they are
 * read.
 */
using System;
using UnityEngine;


public class FloatProperty : IProperty
{

    public PropertyConfigCsv csv;
    public System.Action<object,object> OnChange { get; set; }
    private float _current;

    public FloatProperty(PropertyConfigCsv csv){
        this.csv = csv;
        // The order matters: the default is parsed first, and Load then overrides it only when a
        // saved key exists under Name.
        _current =  float.Parse(csv.current);
        Load();
    }

    public string Name => csv.propertyName;

    object IProperty.Current { get => _current; set => _current = (float)value; }

    public void Change(object count)
    {
        // The count is unboxed, so it must be a boxed float; a boxed int, double or BigInteger
        // throws InvalidCastException.
        float add = (float)count;
        _current += add;
        OnChange?.Invoke(add,_current);
        Save();
    }
    
    public bool HasMax(){ return csv.hasMax;}
    public bool HasMin(){  return csv.hasMin; }

    object IProperty.Min { get => float.Parse(csv.min); }

    object IProperty.Max { get => float.Parse(csv.max); }


    public override string ToString()
    {
        return _current.ToString();
    }

    private void Save() {
        LocalConfigXML.Instance.Write(Name, _current.ToString());
    }
    private void Load() { 
        if (LocalConfigXML.Instance.HasKey(Name)){
            string str;
            LocalConfigXML.Instance.Read(Name, out str);
            _current =  float.Parse(str);
        }
    }
}
