/*
 * Two serializable value holders: a diamonds and RMB balance, and a daily reward's type and count.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System;

[System.Serializable]
public class Goods
{
    public int Diamonds = 0;

    public int RMB = 0;

}

[System.Serializable]
public class DailyRewardContent
{
	public DailyRewardType Type = DailyRewardType.Unknown;
	
	/// <summary>
	/// As a byte, the count only holds 0 to 255.
	/// </summary>
	public byte Number = 0;
}
