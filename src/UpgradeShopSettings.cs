/*
 * Holds a fixed price and description table of three upgrade types with three levels each. GetItem
 * looks an entry up by type and 1-based level and stamps that type and level onto it. Only level 1
 * entries have a coin cost; levels 2 and 3 carry a money price string only, so their cost stays at
 * the constructor's -1. spriteStr builds the sprite name from type and level.
 */
using UnityEngine;

public class UpgradeShopItem
{
    public UpgradeItems type;
    public int level;
    public int cost;
    public string costStr;
    public string description;
    public float bonus;
    public bool equiped;
    public UpgradeShopItem()
    {
        // -1 marks an entry with no coin price.
        cost = -1;
    }
    public string spriteStr
    {
        get
        {
            // Goggles at level 2 give "goggles_02"; every type other than Cap and Goggles uses the
            // suit sprites.
            return (type == UpgradeItems.Cap ? "cup_0" : type == UpgradeItems.Goggles ? "goggles_0" : "suit_0") + level;
        }
    }
}

public class UpgradeShopSettings
{
	public UpgradeShopSettings(){}
	/// <summary>
	/// Outer index is (int)UpgradeItems, inner index is level minus one.
	/// </summary>
	static UpgradeShopItem[][] items = new UpgradeShopItem[][]
	{
		new UpgradeShopItem[3]{
			new UpgradeShopItem(){
				costStr = "1500",
				cost = 1500,
				description = "Aqua Blast goggles with outstanding low profile streamline",
				bonus = 2,
			},
			new UpgradeShopItem(){
				costStr = "$0.99",
				description = "\"Red Fury\" space program based molded single layer",
				bonus = 4,
			},
			new UpgradeShopItem(){
				costStr = "$1.99",
				description = "Top of the line super low drag ultra competitive",
				bonus = 6,
			}
		},
		new UpgradeShopItem[3]{
			new UpgradeShopItem(){
				cost = 2500,
				costStr = "2500",
				description = "The Spike, aggressive and effective. Competitors without it are noticeably intimidated and slower",
				bonus = 3.33f,
			},
			new UpgradeShopItem(){
				costStr = "$0.99",
				description = "Combines style with performance in a racing zebra stripe",
				bonus = 6.66f,
			},
			new UpgradeShopItem(){
				costStr = "$1.99",
				description = "Top of the line cap with polymer aquatic surface",
				bonus = 9.99f,
			}
		},
		new UpgradeShopItem[3]{
			new UpgradeShopItem(){
				costStr = "3500",
				cost = 3500,
				description = "High speed racing suit combining blue wave style with excellent hydrodynamics",
				bonus = 5,
			},
			new UpgradeShopItem(){
				costStr = "$0.99",
				description = "The Afterburner Suit, faster speeds and turns",
				bonus = 10,
			},
			new UpgradeShopItem(){
				costStr = "$1.99",
				description = "The Stealth Suit gives unlimited potential",
				bonus = 15,
			}
		}
	};

	public static UpgradeShopItem GetItem (UpgradeItems type,int level)
	{
        // Returns the shared table entry, so the type and level written here change that entry for
        // every caller.
        UpgradeShopItem item = items[(int)type][level-1];
        item.type = type;
        item.level = level;
		return item;
	}

}
