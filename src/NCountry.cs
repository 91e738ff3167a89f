using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Countries numbered from None at 0; DefaultValue marks None as the default.
/// </summary>
[DefaultValue(NCountry.None)]
public enum NCountry
{
    None    = 0,
    Akain   ,
    Tanatos ,
    Urk     ,
    Hestia  ,
    Zen,
}
