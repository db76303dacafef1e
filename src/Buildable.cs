/*
 * Unity component for a placed building piece: it holds the piece's type, build requirements, grid
 * placement and health. It maps the type to a display name, and when damage brings health to zero
 * it reports the loss to BuildSystem and destroys its GameObject.
 */
using UnityEngine;

public class Buildable : MonoBehaviour
{	
	public BuildableType type;
	public ItemType[] reqTypes;
	public int[] reqCnts;

	[HideInInspector]
	public int gridX;
	[HideInInspector]
	public int gridY;
	[HideInInspector]
	public int gridZ;
	[HideInInspector]
	public int rotIndex;

	public int health = 100;
	
	void Start()
	{
		
	}
	
	public string getStringName()
	{
		if(type==BuildableType.Floor)
		{
			return "地板";
		}
		else if(type==BuildableType.Wall)
		{
			return "墙";
		}
		else if(type==BuildableType.Floor_Catcher)
		{
			return "收集装置";
		}
		else if(type==BuildableType.WallBalustrade)
		{
			return "栏杆";
		}
		else if(type==BuildableType.Stairs)
		{
			return "椅子";
		}
		else if(type==BuildableType.WallWithWindow)
		{
			return "窗户";
		}
		else
		{
			return "物品";
		}
	}

	/// <summary>
	/// Damage to a floor is ignored while fewer than two floors exist, so the last floor can't be
	/// destroyed. Returns true only when this call destroyed the piece.
	/// </summary>
	public bool applyDamage(int d)
	{
		//没有地板不让拆
		if(type==BuildableType.Floor)
		{
			int fCnt = BuildSystem.Singleton.countBuildablesForType(BuildableType.Floor);
			if(fCnt<2)
			{
				return false;
			}
		}

		health -= d;
		if(health<=0)
		{
			BuildSystem.Singleton.onBuildableDestroyed(this);
			Destroy(this.gameObject);
			return true;
		}

		return false;
	}

	public bool applySharkDamage()
	{
		// Each shark hit removes 1 health, so at the default 100 health the hundredth hit destroys
		// the piece.
		return applyDamage(1);
	}
}
