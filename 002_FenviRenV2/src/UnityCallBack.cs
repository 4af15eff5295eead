/// <summary>Callback that the device library (C02) calls with a string and that answers one.</summary>
public delegate string UnityCallBack(string s);
