/*
 * Serializable entry holding one promoted app's id, store package name and icon.
 */
using System;

using UnityEngine;

[Serializable]
public class CrossPromotion
{
    public int appID;
    public string packagename;
	public Sprite appIcon;

}
