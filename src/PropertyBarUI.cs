/*
 * Shows one property's value in a text label and refreshes it whenever the property changes. It
 * looks the property up in Start, so PropertySystem must already have loaded it; a missing entry
 * throws KeyNotFoundException. The handler is removed in OnDestroy so the property doesn't keep
 * calling a destroyed label.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using System.Numerics;

public class PropertyBarUI : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI text;
    public PropertyNameEnum propertyName = PropertyNameEnum.coin;
    IProperty property;

    void Start()
    {
        property = PropertySystem.Instance.GetProperty(propertyName);
        text.text = property.ToString();
        property.OnChange += OnChange;
    }

    /// <summary>
    /// The label is rebuilt from property.ToString(), so the event arguments are not needed.
    /// </summary>
    private void OnChange(object changeCount,object current)
    {
        text.text = property.ToString();
    }

    private void OnDestroy()
    {
        if (property != null)
        {
            property.OnChange -= OnChange;
        }
    }

    public void TestAddOne() {

        PropertySystem.Instance.ChangeProperty(propertyName, 1f);
    }

    public void TestAdd1AB() {
        var changeValue = BigInteger.Parse("10");
         int randomIndex = UnityEngine.Random.Range(0, 5);
        // The change is passed as a boxed BigInteger, so this only works for a property whose
        // Change accepts one; FloatProperty's float unboxing would throw.
        PropertySystem.Instance.ChangeProperty(propertyName, changeValue);

        BigIntegerUnitCsv.instance.TestBigStr("1.33M");
        BigIntegerUnitCsv.instance.TestBigStr("1.0aa");
        BigIntegerUnitCsv.instance.TestBigStr("999af");


    }
}
