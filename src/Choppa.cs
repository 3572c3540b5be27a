/*
 * Describes each buyable helicopter. The abstract Choppa holds identity, store lookups and module
 * levels, and each subclass constructor fills in id, fallback name, cost, minimum rank, flags and
 * an upgrade ratio. Name, price and purchase look up the scene's store helper on every call:
 * SteamIAPUtil where PlatformUtil reports Steam support, IAPUtil elsewhere, and neither on tvOS.
 * Info comes from SmartLocalization, and module levels are plain mutable state that other game
 * code reads.
 */
using System;
using UnityEngine;
using CydeVik.Log;

[System.Serializable]
public abstract class Choppa
{
	private string _name;

	/// <summary>
	/// Runs before every subclass constructor, so all module levels start at zero whatever the
	/// type.
	/// </summary>
	public Choppa()
	{
		Power = 0;
		Armor = 0;
		Ladder = 0;
	}

	/// <summary>
	/// Id keys the store titles, prices, purchases and info text, so it must match those entries.
	/// </summary>
	public string Id { get; protected set; }
	/// <summary>
	/// A non-empty store title from IAPUtil wins, minus the "(Choppa)" marker, so "Mega UFO
	/// (Choppa)" becomes "Mega UFO " with a trailing space. On tvOS, on Steam-supported platforms,
	/// or with an empty title, the name set in the constructor is used.
	/// </summary>
	public string Name
	{
		get
		{
			string localizedTitle = string.Empty;

			if(Application.platform == RuntimePlatform.tvOS)
			{
				//Ugly special case - too lazy to refactor
			}
			else if(!PlatformUtil.IsSteamSupportedPlatform())
			{
				localizedTitle = GameObject.FindObjectOfType<IAPUtil>().GetLocalizedTitle(this.Id);
			}

			if(string.IsNullOrEmpty(localizedTitle))
			{
				return this._name;
			}
			else
			{
				localizedTitle = localizedTitle.Replace("(Choppa)", string.Empty);
				return localizedTitle;
			}
		}
		set
		{
			this._name = value;
		}
	}
	public int Cost { get; protected set; }

	/// <summary>
	/// Empty on tvOS; otherwise whatever string the platform's store helper returns for this Id.
	/// </summary>
	public string LocalizedPriceString
	{
		get
		{
			string localizedPriceString = string.Empty;
			
			if(Application.platform == RuntimePlatform.tvOS)
			{
				//Ugly special case - too lazy to refactor
			}
			else if(PlatformUtil.IsSteamSupportedPlatform())
			{
				localizedPriceString = GameObject.FindObjectOfType<SteamIAPUtil>().GetLocalizedPriceString(this.Id);
			}
			else
			{
				localizedPriceString = GameObject.FindObjectOfType<IAPUtil>().GetLocalizedPriceString(this.Id);
			}
			return localizedPriceString;
		}
	}
	public string Info
	{
		get
		{
			// Looks up the key that Constants.GetChoppaInfo builds from Id and returns an empty
			// string in place of null or empty.
			string localizedInfo = SmartLocalization.LanguageManager.Instance.GetTextValue(Constants.GetChoppaInfo(this.Id));
			if(string.IsNullOrEmpty(localizedInfo))
			{
				return string.Empty;
			}
			return localizedInfo;
		}
	}
	public bool EMPVulnerable { get; set; }
	/// <summary>
	/// RequiredRank shows this in red while the player's rank is below it.
	/// </summary>
	public int MinRank { get; protected set; }
	public bool DefaultChoice { get; protected set; }

	public bool Unlocked { get; set; }
	public bool Selected { get; set; }

	//Modules
	public int Power { get; set; }
	public int UnlockedPower { get; set; }
	/// <summary>
	/// Read by PotkuriScript, where each level adds 0.25 to rotor health.
	/// </summary>
	public int Armor { get; set; }
	public int UnlockedArmor { get; set; }
	public int Ladder { get; set; }
	public int UnlockedLadder { get; set; }


	public bool CoinDoubler { get; set; }

	/// <summary>
	/// Only starts the store purchase; nothing here changes Unlocked.
	/// </summary>
	public void PurchaseAsIAP()
	{
		if(Application.platform == RuntimePlatform.tvOS)
		{
			//Ugly special case - too lazy to refactor
		}
		else if(PlatformUtil.IsSteamSupportedPlatform())
		{
			GameObject.FindObjectOfType<SteamIAPUtil>().PurchaseIAP(Id);
		}
		else
		{
			GameObject.FindObjectOfType<IAPUtil>().PurchaseIAP(Id);
		}
	}

	/// <summary>
	/// The default ratio is 2; subclasses return 1 to 4, with StarterChoppa, SteamChoppa and
	/// OriginalChoppa lowest and UfoChoppa and GoldenBoyChoppa highest.
	/// </summary>
	public virtual float GetUpgradeRatio()
	{
		return 2;
	}
}


[System.Serializable]
public class StarterChoppa : Choppa
{
	/// <summary>
	/// The only type that starts unlocked, is marked as the default choice and costs zero.
	/// </summary>
	public StarterChoppa() 
	{
		Id = "starter";
		Name = "STARTER";
		Cost = 0;
		MinRank = 0;
		DefaultChoice = true;
		Unlocked = true;
		CoinDoubler = false;
		EMPVulnerable = true;
	}

	public override float GetUpgradeRatio() {
		return 1;
	}
}

[System.Serializable]
public class BasicChoppa : Choppa
{
	public BasicChoppa() 
	{
		Id = "basic";
		Name = "RESCUE";
		Cost = 150;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
}

[System.Serializable]
public class ImaginaryChoppa : Choppa
{
	public ImaginaryChoppa() 
	{
		Id = "imaginary";
		Name = "BLUE FALCON";
		Cost = 150;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
}

[System.Serializable]
public class UfoChoppa : Choppa
{
	public UfoChoppa() 
	{
		Id = "ufo";
		Name = "MEGA UFO";
		Cost = 500;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 4;
	}
}

[System.Serializable]
public class CargoChoppa : Choppa
{
	public CargoChoppa() 
	{
		Id = "cargo";
		Name = "VH-84 CHINE";
		Cost = 300;
		// CargoChoppa and CargoDesertChoppa share rank 10, the highest gate; the others need 0 or
		// 5.
		MinRank = 10;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}

	public override float GetUpgradeRatio() {
		return 3;
	}
}

[System.Serializable]
public class CargoDesertChoppa : Choppa
{
	public CargoDesertChoppa() 
	{
		Id = "desertcamocargo";
		Name = "VH-84 DESERT";
		Cost = 750;
		MinRank = 10;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 3;
	}
}

[System.Serializable]
public class MilitaryChoppa : Choppa
{
	public MilitaryChoppa() 
	{
		Id = "military";
		Name = "AK-84 APALACHEE";
		Cost = 500;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 3;
	}
}

[System.Serializable]
public class RedCamoMilitaryChoppa : Choppa
{
	public RedCamoMilitaryChoppa() 
	{
		Id = "redcamomilitary";
		Name = "AK-84 RED CAMO";
		Cost = 750;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 3;
	}
}

[System.Serializable]
public class GoldenBoyChoppa : Choppa
{
	public GoldenBoyChoppa() 
	{
		Id = "goldenboy";
		Name = "GOLDEN BOY";
		Cost = 3500;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		// The only type with CoinDoubler set.
		CoinDoubler = true;
		EMPVulnerable = true;
	}

	public override float GetUpgradeRatio() {
		return 4;
	}
}


[System.Serializable]
public class BalloonChoppa : Choppa
{
	public BalloonChoppa() 
	{
		Id = "balloon";
		Name = "HOT AIR BALLOON";
		Cost = 1000;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		// The only type not marked EMPVulnerable.
		EMPVulnerable = false;
	}
	
	public override float GetUpgradeRatio() {
		return 2;
	}
}

[System.Serializable]
public class SantaSledChoppa : Choppa
{
	public SantaSledChoppa() 
	{
		Id = "santasled";
		Name = "SANTA'S SLED";
		Cost = 500;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 2;
	}
}
[System.Serializable]
public class SteamChoppa : Choppa
{
	public SteamChoppa() 
	{
		Id = "steam";
		Name = "STEAMPOWERED";
		Cost = 200;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 1;
	}
}

[System.Serializable]
public class OriginalChoppa : Choppa
{
	public OriginalChoppa() 
	{
		Id = "original";
		Name = "CLASSIC";
		Cost = 200;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio() {
		return 1;
	}
}
