/*
 * Drives what the player holds in first-person view and what each held item does when used: one
 * view model shown at a time, tool swings, throwing and reeling a hook, casting a fishing rod,
 * eating, filling mugs, feeding cookers, purifiers and seed boxes, and placing furniture from a
 * preview object. setActiveItem switches items: it clears everything through hideAllStuff, shows
 * the matching model or creates a placement preview, then tells placed stations, other systems and
 * sound about the change. Update runs the behaviour for the current item each frame; the use and
 * rotate callbacks supply input timing, and LateUpdate keeps the rope attached to moving ends. One
 * hookState value and one curFishingRot angle serve every tool as its action phase, so only one
 * action runs at a time and isBusy refuses item switches until the phase is back at InHand. Placed
 * objects are kept in createdObjects, which other methods search for torches, stations and
 * removals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Overrides Init and the use and rotate input callbacks from ISystem; Init must run before Update,
/// LateUpdate or setActiveItem, because it publishes Singleton and caches fishingRodEnd.
/// </summary>
public class PlayerSystem : ISystem
{
	/// <summary>
	/// Set in Init; doMeleeAttack also reaches this instance through it.
	/// </summary>
	public static PlayerSystem Singleton;

	public PlayerMovement pm;//player movement

	/// <summary>
	/// First-person view models, one per holdable item; Init and hideAllStuff switch all of them
	/// off, and setActiveItem switches on at most one, the three mug items sharing cam_mug.
	/// </summary>
	public GameObject cam_hook;
	public GameObject cam_spear;
	public GameObject cam_mug;
	public GameObject cam_fishingRod;
	public GameObject cam_fish;
	public GameObject cam_fish_cooked;
	public GameObject cam_potato_cooked;
	public GameObject cam_axe;
	public GameObject cam_potato;
	public GameObject cam_fish2;
	public GameObject cam_fish2_cooked;
	public GameObject cam_hammer;
	public GameObject cam_seeds;
	public GameObject cam_crowbar;
	public GameObject cam_torch;

	/// <summary>
	/// Bobber for the fishing rod: launched with a velocity on a cast and drawn back along a lerp
	/// while reeling in.
	/// </summary>
	public GameObject fishingRodFloater;

	/// <summary>
	/// Prefabs that setupCreatingObject instantiates as placement previews, one for each placeable
	/// item handled in setActiveItem.
	/// </summary>
	public GameObject	pfb_waterPurifier;
	public GameObject	pfb_cooker;
	public GameObject	pfb_seedBox;
	public GameObject	pfb_fire;
	public GameObject	pfb_palmBox;
	public GameObject	pfb_table;
	public GameObject	pfb_bench;
	public GameObject	pfb_chair;
	public GameObject	pfb_standingTorch;
	public GameObject	pfb_chest;
	public GameObject	pfb_bed;

	/// <summary>
	/// Optional rope material; when it is unassigned, showLineRenderer builds a grey material from
	/// a built-in shader instead.
	/// </summary>
	public Material mat_line;

	[HideInInspector]
	public List<GameObject> createdObjects = new List<GameObject>();

	/// <summary>
	/// Added to the flying hook's position each frame, scaled by hookFlyTime and not by frame time:
	/// a negative hookFlyTime lifts the hook and a positive one drops it.
	/// </summary>
	Vector3 hookDownForce = new Vector3(0, -0.2f, 0f);

	/// <summary>
	/// The spear thrust reaches 0.25 units forward at 2 units per second, so the outward stroke
	/// takes about 0.125 s before the hit is checked.
	/// </summary>
	float spearForwardOfs = 0.25f;
	float spearSpeed = 2f;

	/// <summary>
	/// Reach in world units for placing a preview; both the ground ray and the camera-to-placePos
	/// check in Update use it.
	/// </summary>
	float maxSpawnDist = 2f;

	/// <summary>
	/// Placement preview for the selected placeable item, or null when nothing is being placed;
	/// every setActiveItem call destroys it, and placeSelectedItemOnMap hands it over to
	/// createdObjects.
	/// </summary>
	GameObject creatingObject;

	/// <summary>
	/// Hold time in seconds that gives a full-strength throw; longer holds are clamped, so holdFrac
	/// stays within 0..1.
	/// </summary>
	float maxTime = 1f;

	/// <summary>
	/// Phase of the current tool action. Hook, spear, fishing rod, axe, hammer and crowbar all
	/// reuse these states, and any value other than InHand makes isBusy true.
	/// </summary>
	HookState hookState = HookState.InHand;
	/// <summary>
	/// Clone of cam_hook that does the actual flying; created on the first throw and reactivated on
	/// later throws.
	/// </summary>
	GameObject activeHook = null;

	/// <summary>
	/// Rope object and its LineRenderer, created lazily and shared by the hook and the fishing rod.
	/// </summary>
	GameObject hookLine;
	LineRenderer hookLineLR;
	ItemType activeItem = ItemType.None;

	/// <summary>
	/// Current spear offset along its forward axis; it climbs just past spearForwardOfs and then
	/// falls back below zero.
	/// </summary>
	float curSpearForward = 0f;

	/// <summary>
	/// First child of the rod view model, cached in Init; serves as the rope start and as the
	/// floater's launch point.
	/// </summary>
	Transform fishingRodEnd;
	/// <summary>
	/// Seconds since the hook left the hand. It starts at -0.1 minus holdFrac, so a stronger throw
	/// rises for longer before it falls.
	/// </summary>
	float hookFlyTime = 0f;

	/// <summary>
	/// Target rotation for the flying hook: its throw rotation with the roll removed, approached by
	/// slerp each frame.
	/// </summary>
	Quaternion tgQ;
	/// <summary>
	/// Accumulated swing angle in degrees for the rod, axe, hammer and crowbar. Each swing drives
	/// it away from zero and back while the same delta rotates the view model, so the model ends
	/// close to its rest pose.
	/// </summary>
	float curFishingRot = 0f;

	[HideInInspector]
	public bool bDuringFishing = false;

	/// <summary>
	/// Floater position captured when reeling starts, used as the start of the lerp back to the rod
	/// tip.
	/// </summary>
	Vector3 savedPos;
	/// <summary>
	/// Last valid ground point under the crosshair for placement; the previous frame's value is
	/// kept when the ray finds no buildable ground.
	/// </summary>
	Vector3 placePos;
	float minTime = 0f;
	/// <summary>
	/// Throw strength in 0..1, set by updateHoldTime; read for the hook's flight and for the
	/// floater's launch speed.
	/// </summary>
	float holdFrac = 0f;

	/// <summary>
	/// True between OnUseBegin and OnUseEnd; the rod waits for it to turn false before it casts.
	/// </summary>
	bool bUseHeld = false;

	Color darkGrey = new Color(0.25f,0.25f,0.25f);
	/// <summary>
	/// Object currently tinted by the axe highlight, remembered so its colour can be restored when
	/// the look target changes.
	/// </summary>
	GameObject lastAxeHL = null;

	/// <summary>
	/// Rotate presses shorter than this many seconds snap the preview by 90 degrees; longer holds
	/// turn it smoothly.
	/// </summary>
	float minRotTime = 0.25f;

	/// <summary>
	/// Removes and destroys created objects of type t whose position lies within 0.01 of (x, y, z)
	/// on every axis; for example, a chest at (1.004, 0, 2) matches a request for (1, 0, 2). i
	/// steps back after RemoveAt so the element that moved into slot i is still checked, and every
	/// match is removed, not only the first.
	/// </summary>
	public void destroyObjectOfTypeAt(ItemType t, float x, float y, float z) {
		int remCount = 0;
		for (int i=0;i<createdObjects.Count;i++) {
			GameObject cgo = createdObjects[i];
			Vector3 pos = cgo.transform.position;
			float dist = 0.01f;
			if ((Mathf.Abs(pos.x-x)<dist) && (Mathf.Abs(pos.y-y)<dist) && (Mathf.Abs(pos.z-z)<dist)) {
				ItemType cot = ItemSystem.findItemTypeForObject(cgo);
				if (cot == t) {
					createdObjects.RemoveAt(i);
					GameObject.Destroy(cgo);
					i--;
					remCount++;
				}
			}
		}

		Debug.Log("Removed "+remCount+" objects");
	}

	/// <summary>
	/// True only when the torch is in hand and its first child, the flame object that Update
	/// switches on and off, is active.
	/// </summary>
	public bool isPlayerHoldingFire() {
		if (activeItem != ItemType.Torch) {
			return false;
		}

		if (cam_torch==null) {
			return false;
		}

		GameObject go = cam_torch.transform.GetChild(0).gameObject;

		if (!go.active) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Clears the hand when the inventory no longer holds at least one of the active item.
	/// </summary>
	public void removeItemFromHandIfNotPresentInInventory() {
		if (!InventorySystem.Singleton.hasItem(activeItem,1)) {
			setActiveItem(ItemType.None,false);
		}
	}

	/// <summary>
	/// Drops entries whose objects were destroyed, which Unity's overloaded == reports as null;
	/// stepping i back keeps the next entry from being skipped.
	/// </summary>
	public void checkForDeletedObjects() {
		for (int i=0;i<createdObjects.Count;i++) {
			if (createdObjects[i]==null) {
				createdObjects.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Removes go from the created list if it is there; doMeleeAttack calls this right after
	/// destroying an object.
	/// </summary>
	public void onObjectDestroyed(GameObject go) {
		if (createdObjects.IndexOf(go) != -1) {
			createdObjects.Remove(go);
		}
	}

	/// <summary>
	/// Hides the camera named MenuCamera if one exists, then hands control to the movement
	/// component.
	/// </summary>
	public void enablePlayerMovement() {
		GameObject mcam = GameObject.Find("MenuCamera");
		if (mcam != null) {
			mcam.active = false;
		}
		pm.enablePlayerMovement();
	}

	/// <summary>
	/// Destroys every placed object and empties the list; Destroy takes effect at the end of the
	/// frame, but the list is cleared at once.
	/// </summary>
	public void deleteCreatedObjects() {
		for (int i=0;i<createdObjects.Count;i++) {
			GameObject go = createdObjects[i];
			GameObject.Destroy(go);
		}
		createdObjects.Clear();
	}

	/// <summary>
	/// True while the thrown hook is being pulled back, the phase in which its collider is on and
	/// it can gather items.
	/// </summary>
	public bool isHookInLootingMode()
	{
		if (activeItem != ItemType.Hook) {
			return false;
		}

		if (hookState != HookState.ReturningToHand) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns true whenever use went down this frame, so a single press is enough.
	/// </summary>
	public bool checkDoubleTap() {
		if (UIGamePlayMain.IsbUseDownThisFrame()) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Turns off shadow casting and receiving on the root MeshRenderer of a view model, so the held
	/// item neither casts nor receives shadows; renderers on child objects are left as they are.
	/// </summary>
	public void SetupViewMesh(GameObject go) {
		MeshRenderer mr = go.GetComponent<MeshRenderer>();
		if (mr != null) {
			mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			mr.receiveShadows = false;
		}
	}

	/// <summary>
	/// Publishes Singleton, hides the floater and every view model while switching off their
	/// shadows, and caches the rod tip, which the first child of the rod model is assumed to be.
	/// </summary>
	public override void Init()
	{
		Singleton = this;
		IsLoaded = true;

		fishingRodFloater.active = false;

		cam_hook.active = false;
		SetupViewMesh(cam_hook);
		cam_spear.active = false;
		SetupViewMesh(cam_spear);
		cam_mug.active = false;
		SetupViewMesh(cam_mug);
		cam_fish.active = false;
		SetupViewMesh(cam_fish);
		cam_fish_cooked.active = false;
		SetupViewMesh(cam_fish_cooked);
		cam_axe.active = false;
		SetupViewMesh(cam_axe);
		cam_potato.active = false;
		SetupViewMesh(cam_potato);
		cam_potato_cooked.active = false;
		SetupViewMesh(cam_potato_cooked);
		cam_fish2.active = false;
		SetupViewMesh(cam_fish2);
		cam_fish2_cooked.active = false;
		SetupViewMesh(cam_fish2_cooked);
		cam_fishingRod.active = false;
		SetupViewMesh(cam_fishingRod);
		cam_hammer.active = false;
		SetupViewMesh(cam_hammer);
		cam_seeds.active = false;
		SetupViewMesh(cam_seeds);
		cam_crowbar.active = false;
		SetupViewMesh(cam_crowbar);
		cam_torch.active = false;
		SetupViewMesh(cam_torch);

		fishingRodEnd = cam_fishingRod.transform.GetChild(0);
	}
	
	public bool hasActiveItem() {
		if (activeItem == ItemType.None) {
			return false;
		}
		return true;
	}

	public ItemType getActiveItem() {
		return activeItem;
	}
	
	/// <summary>
	/// Resets the hand to empty: the hold circle goes to zero, the state to InHand, the floater,
	/// rope, thrown hook and every view model are hidden, and the axe tint is restored.
	/// curFishingRot, curSpearForward and bDuringFishing are not touched here.
	/// </summary>
	public void hideAllStuff() {
		if (UIGamePlayMain.Singleton!=null) {
			UIGamePlayMain.Singleton.API_SetFracCircleFrac(0f);
		}
		
		activeItem = ItemType.None;
		hookState = HookState.InHand;
		fishingRodFloater.active = false;
		if (hookLine!=null) {
			hookLine.active = false;
		}
		if (activeHook!=null) {
			activeHook.active = false;
		}
		cam_hook.active = false;
		cam_spear.active = false;
		cam_mug.active = false;
		cam_fishingRod.active = false;
		cam_hammer.active = false;
		cam_fish.active = false;
		cam_fish_cooked.active = false;
		cam_axe.active = false;
		cam_potato.active = false;
		cam_potato_cooked.active = false;
		cam_fish2_cooked.active = false;
		cam_fish2.active = false;
		cam_seeds.active = false;
		cam_crowbar.active = false;
		cam_torch.active = false;

		setAxeHighLight(null);
	}
	
	/// <summary>
	/// Builds the preview with its box colliders off, so the centre ray in Update passes through it
	/// to the ground, and with the Chest or Bed interaction button hidden until it is placed.
	/// </summary>
	void setupCreatingObject(GameObject pfb) {
		creatingObject = GameObject.Instantiate(pfb);
		creatingObject.active = true;

		foreach (BoxCollider c in creatingObject.GetComponents(typeof(BoxCollider)))  {
			c.enabled = false;
		}

		if (creatingObject.GetComponent<Chest>() != null) {
			creatingObject.GetComponent<Chest>().forceButtonHide();
		}
		if (creatingObject.GetComponent<BedScript>() != null) {
			creatingObject.GetComponent<BedScript>().forceButtonHide();
		}
	}
	
	/// <summary>
	/// Straight-line distance from v to the closest placed object that has a StandingTorchScript;
	/// float.MaxValue when none is placed.
	/// </summary>
	public float findMinDistToNearestStandingTorch(Vector3 v) {
		float minDist = float.MaxValue;
		for (int i=0;i<createdObjects.Count;i++) {
			GameObject go = createdObjects[i];
			StandingTorchScript sts = go.GetComponent<StandingTorchScript>();
			if (sts == null) {
				continue;
			}
			Vector3 d = sts.transform.position-v;
			float m = d.magnitude;
			if (m < minDist) {
				minDist = m;
			}
		}
		return minDist;
	}

	/// <summary>
	/// Order matters here. Any preview is destroyed first, even when the switch is then refused.
	/// The switch is refused while a tool action is in progress or when the inventory lacks one of
	/// the item. After hideAllStuff clears the state, the matching model, if any, is shown or a
	/// preview is created.
	/// </summary>
	public void setActiveItem(ItemType it, bool bShowNotif) {
		if (creatingObject!=null) {
			GameObject.Destroy(creatingObject);
			creatingObject = null;
		}
		
		if (isBusy()) {
			return;
		}
		
		if (!InventorySystem.Singleton.hasItem(it,1)) {
			return;
		}
		
		hideAllStuff();
		
		if (it==ItemType.FishingRod){
			cam_fishingRod.active = true;
		}
		if (it==ItemType.Spear) {
			cam_spear.active = true;
		}
		if (it==ItemType.Hook) {
			cam_hook.active = true;
		}
		if (it==ItemType.EmptyMug) {
			cam_mug.active = true;
			// The empty mug hides the mug_water child; salt water and drinkable water both show
			// it.
			setMugState(false);
		}
		if (it==ItemType.SaltWaterMug) {
			cam_mug.active = true;
			setMugState(true);
		}
		if (it==ItemType.DrinkableWaterMug) {
			cam_mug.active = true;
			setMugState(true);
		}
		
		if (it == ItemType.CookedPotato) {
			cam_potato_cooked.active = true;
		}
		if (it == ItemType.Potato) {
			cam_potato.active = true;
		}
		
		if (it == ItemType.WaterPurifier) {
			setupCreatingObject(pfb_waterPurifier);
		}
		if (it == ItemType.Cooker) {
			setupCreatingObject(pfb_cooker);
		}
		if (it == ItemType.SeedPot) {
			setupCreatingObject(pfb_seedBox);
		}
		if (it == ItemType.PalmBox) {
			setupCreatingObject(pfb_palmBox);
		}
		if (it == ItemType.Table) {
			setupCreatingObject(pfb_table);
		}
		if (it == ItemType.Chair) {
			setupCreatingObject(pfb_chair);
		}
		if (it == ItemType.StandingTorch) {
			setupCreatingObject(pfb_standingTorch);
		}
		if (it == ItemType.Chest) {
			setupCreatingObject(pfb_chest);
		}
		if (it == ItemType.Bed) {
			setupCreatingObject(pfb_bed);
		}
		if (it == ItemType.Bench) {
			setupCreatingObject(pfb_bench);
		}

		if (it == ItemType.CodFish) {
			cam_fish.active = true;
		}
		if (it == ItemType.Axe) {
			cam_axe.active = true;
		}
		if (it == ItemType.CookedCodFish) {
			cam_fish_cooked.active = true;
		}
		if (it == ItemType.CookedTenchFish) {
			cam_fish2_cooked.active = true;
		}

		if (it == ItemType.Seeds) {
			cam_seeds.active = true;
		}
		if (it == ItemType.Crowbar) {
			cam_crowbar.active = true;
		}
		if (it == ItemType.Torch) {
			cam_torch.active = true;
		}

		if (it == ItemType.TenchFish) {
			cam_fish2.active = true;
		}
		
		if (it == ItemType.None) {
		}

		if (it == ItemType.Hammer) {
			cam_hammer.active = true;
		}

		// Stored only after the visuals are set, so the station callbacks and broadcasts below see
		// the new item.
		activeItem = it;

		// Each placed cooker, seed box, purifier and palm box is told the new item, so it can
		// react to what the player holds.
		for (int i=0;i<createdObjects.Count;i++) {
			GameObject go = createdObjects[i];
			
			Cooker c = go.GetComponent<Cooker>();
			if (c!=null) {
				c.onPlayerItemInHand(activeItem);
			}
			
			SeedBox s = go.GetComponent<SeedBox>();
			if (s!=null) {
				s.onPlayerItemInHand(activeItem);
			}
			
			WaterPurifier w = go.GetComponent<WaterPurifier>();
			if (w!=null) {
				w.onPlayerItemInHand(activeItem);
			}
			
			PalmBox p = go.GetComponent<PalmBox>();
			if (p!=null) {
				p.onPlayerItemInHand(activeItem);
			}
		}

		// The broadcast to other systems and the sound update come only after every station has
		// been notified.
		CoreGameplay.Singleton.SendToAll_OnChangedActiveItem();
		SoundSystem.Singleton.OnChangedActiveItem();
		
		if (bShowNotif) {
			showHintForActiveItem();
		}
	}
	
	/// <summary>
	/// True if any placed object carries the component matching t. Only SeedPot, PalmBox,
	/// WaterPurifier and Cooker can return true; any other type gives false.
	/// </summary>
	public bool isObjectOnRaft(ItemType t) {
		for (int i=0;i<createdObjects.Count;i++) {
			GameObject go = createdObjects[i];
			
			SeedBox s = go.GetComponent<SeedBox>();
			if (s!=null) {
				if (t == ItemType.SeedPot) {
					return true;
				}
			}
			
			PalmBox p = go.GetComponent<PalmBox>();
			if (p!=null) {
				if (t == ItemType.PalmBox) {
					return true;
				}
			}
			
			WaterPurifier w = go.GetComponent<WaterPurifier>();
			if (w!=null) {
				if (t == ItemType.WaterPurifier) {
					return true;
				}
			}

			Cooker c = go.GetComponent<Cooker>();
			if (c != null) {
				if (t == ItemType.Cooker) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Picks a hint text for the active item; some hints depend on whether a matching station is
	/// already placed. When no item matches, the string stays empty and the notification is hidden
	/// instead of shown.
	/// </summary>
	public void showHintForActiveItem() {
		string str = string.Empty;

		if (activeItem == ItemType.Hook) {
            str = "掷出钩子来获取水中的物品。\n长按抛出钩子的那个按钮,\n可以让钩子甩的更远.还可以使用钩\n子或者其他工具来保护自己\n和木筏不被鲨鱼干掉";
		}
		if (activeItem == ItemType.Scrap) {
            str = "打开制作菜单并制作有用的物品";
		}
		
		if (activeItem == ItemType.EmptyMug) {
            str = "走到大海附近，按住“使用”键来给杯子盛满水。";
		}
		if (activeItem == ItemType.SaltWaterMug) {
			if (isObjectOnRaft(ItemType.WaterPurifier)) {
                str = "前往净水器并使用它将这杯水净化";
			} else {
                str = "制作净水器并使用它将这杯水净化";
			}
		}

		if ((activeItem==ItemType.Potato)||
		    (activeItem==ItemType.TenchFish)||
		    (activeItem==ItemType.CodFish)) {
			if (isObjectOnRaft(ItemType.Cooker)) {
                str = "生吃或用炊具烹饪它。熟食可以恢复更多血量";
			} else {
                str = "生吃或用炊具烹饪它。熟食可以恢复更多血量";
			}
		}
		
		if ((activeItem==ItemType.CookedPotato)||
		    (activeItem==ItemType.CookedTenchFish)||
		    (activeItem==ItemType.CookedCodFish)) {
			if (activeItem==ItemType.CookedPotato) {
                str = "按“使用”键使用熟土豆并恢复你的健康值和饥饿值";
			} else {
                str = "按“使用”键使用熟鱼并恢复你的健康值和饥饿值";
			}
		}
		
		if (activeItem == ItemType.Axe) {
            str = "用这个来破坏木筏或收获棕榈树。";
		}
		
		if (activeItem==ItemType.FishingRod) {
            str = "按“使用”键开始钓鱼并等待\n鱼上钩，再次按使用键收起钓竿";
		}
		
		if (activeItem==ItemType.Hammer) {
            str = "用这个来扩展你的救生筏。\n打量四周找个合适的地方建造吧~~";
		}
		
		if (activeItem==ItemType.PalmBox) {
            str = "在某处建造它并使用棕榈树种子进行种植,\n等其长好后,用斧头砍下它";
		}
		
		if (activeItem==ItemType.Cooker) {
            str = "在某处建造它并开始用它烹饪土豆和鱼";
		}
		
		if (activeItem==ItemType.WaterPurifier) {
            str = "在某处建造它并开始用它净化水源";
		}
		
		if (activeItem==ItemType.Seeds) {
			if (isObjectOnRaft(ItemType.PalmBox)) {
                str = "使用大棕榈木盒子来种植棕榈树种子。\n等它长好后,用斧头砍掉它";
			} else {
                str = "制造大棕榈木盒子并在那里使用种子来种棕榈";
			}
		}
		
		if (str.Length == 0) {
			UIGamePlayMain.Singleton.API_HideNotification();
		} else {
			UIGamePlayMain.Singleton.API_ShowNotification(str);
		}
		
	}
	
	/// <summary>
	/// Any phase other than InHand counts as busy, including the rod waiting for its floater to
	/// land.
	/// </summary>
	public bool isBusy() {
		if (hookState!=HookState.InHand) {
			return true;
		}
		return false;
	}
	
	public bool isBuildingModeActive() {
		return activeItem==ItemType.Hammer;
	}
	
	public void setMugState(bool s) {
		Transform t = cam_mug.transform.FindChild("mug_water");
		t.gameObject.active = s;
	}
	
	/// <summary>
	/// Ray from the main camera through the screen centre, using integer halves; for example,
	/// 1920x1080 gives pixel (960, 540).
	/// </summary>
	public Ray GetCenterRay() {
		
		int sx = Screen.width/2;
		int sy = Screen.height/2;
		
		return Camera.main.ScreenPointToRay(new Vector2(sx,sy));
	}
	
	/// <summary>
	/// Casts 2 units from the screen centre against a fixed layer mask and recognises water only by
	/// the hit object's name. The if body is empty; the result is read from hit, whose collider
	/// stays null when nothing is struck.
	/// </summary>
	public bool isLookingAtWater() {
		Ray ray = GetCenterRay();
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 2f,0x0C10)) {
			
		}
		
		if (hit.collider==null) {
			return false;
		}
		
		GameObject go = hit.collider.gameObject;
		if (go==null) {
			return false;
		}
		
		if (go.name.CompareTo("WaterPlane") == 0) {
			return true;
		}
		if (go.name.CompareTo("WaterProDaytime") == 0) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns whatever the centre ray hits on layer 10 within 100 units, or null; callers then
	/// look for a station component on that object.
	/// </summary>
	public GameObject checkLookAtUseable() {
		Ray ray = GetCenterRay();
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100.0f, 1<<10)) {
			
		}
		
		if (hit.collider==null) {
			return null;
		}
		
		GameObject go = hit.collider.gameObject;
		return go;
	}
	
	/// <summary>
	/// Runs after Update has moved the hook, floater and view models this frame, so the rope
	/// endpoints match their final positions. For the rod, point 0 is the rod tip and point 1 the
	/// floater; for the hook, point 0 is the thrown hook and point 1 the hand model.
	/// </summary>
	public void LateUpdate() {
		if (activeItem == ItemType.FishingRod) {
			if ((hookLineLR!=null) && (hookLineLR.gameObject.active)) {
				
				hookLineLR.SetPosition(0, fishingRodEnd.transform.position);
				hookLineLR.SetPosition(1, fishingRodFloater.transform.position);
			}
		} else if (activeItem == ItemType.Hook) {
			if (hookState!=HookState.InHand) {
				if (hookState == HookState.FlyingToTarget) {
					hookLineLR.SetPosition(0, activeHook.transform.position);
					hookLineLR.SetPosition(1, cam_hook.transform.position);
				} else if (hookState == HookState.AtTarget) {
					hookLineLR.SetPosition(1, cam_hook.transform.position);
				} else if (hookState == HookState.ReturningToHand) {
					hookLineLR.SetPosition(0, activeHook.transform.position);
					hookLineLR.SetPosition(1, cam_hook.transform.position);
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the rope on first use with a 0.015 width and a grey colour, or otherwise just
	/// reactivates it; LateUpdate sets its points.
	/// </summary>
	public void showLineRenderer() {
		if (hookLine==null) {
			hookLine = new GameObject("ViewLineRenderer");
			hookLineLR = hookLine.AddComponent<LineRenderer>();
			
			float thk = 0.015f;
			hookLineLR.SetWidth(thk, thk);
			hookLineLR.SetColors(Color.gray, Color.gray);
			if (mat_line==null) {
				hookLineLR.material = new Material(Shader.Find("Legacy Shaders/Diffuse Fast"));
				hookLineLR.material.color = Color.gray;
			} else {
				hookLineLR.material = mat_line;
			}
		} else {
			hookLine.active = true;
		}
	}
	
	/// <summary>
	/// Distance from the camera to the last placePos; Update compares it with maxSpawnDist.
	/// </summary>
	public float calcCamDistToSpawnPos() {
		return Vector3.Distance(Camera.main.transform.position, placePos);
	}
	
	/// <summary>
	/// Short 2-unit ray from the screen centre against the mask 7&lt;&lt;10, which selects layers
	/// 10, 11 and 12; returns the hit object or null.
	/// </summary>
	public GameObject doMeleeRay() {
		Ray ray = GetCenterRay();
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 2f,7<<10)) {
			
		}
		
		if (hit.collider==null) {
			return null;
		}
		
		GameObject go = hit.collider.gameObject;
		return go;
	}
	
	/// <summary>
	/// Resolves one melee hit for the active item. The hammer sound plays on every call with the
	/// hammer, even on a miss. Layer 12 hits are treated as sharks, whatever the item; any other
	/// hit only has an effect when the axe is held.
	/// </summary>
	public void doMeleeAttack() {
		if (activeItem == ItemType.Hammer) {
			SoundSystem.Singleton.OnHammerHit();
		}
		
		GameObject go = doMeleeRay();
		if (go==null) {
			return;
		}
		
		// The SharkAI may sit on the hit collider, on its parent or on its grandparent; the search
		// stops at the first one found and returns without effect beyond that.
		if (go.layer == 12) {//if assigned a layer
			SharkAI sai = go.GetComponent<SharkAI>();
			if (sai == null) {
				if (go.transform.parent==null) {
					return;
				}
				sai = go.transform.parent.gameObject.GetComponent<SharkAI>();
				if (sai == null) {
					if (go.transform.parent.parent==null) {
						return;
					}
					sai = go.transform.parent.parent.gameObject.GetComponent<SharkAI>();
					if (sai == null) {
						return;
					}
				}
			}
			sai.onPlayerHitShark(activeItem);
		} else {
			// Axe order: a PalmBox on the parent takes the hit first, then a Buildable on the
			// object, then a PalmBox on the object; anything else the ray can hit is destroyed
			// outright.
			if (activeItem == ItemType.Axe) {
				
				GameObject par;
				if (go.transform.parent!=null) {
					par = go.transform.parent.gameObject;
					PalmBox parentPalmBox = par.GetComponent<PalmBox>();
					if (parentPalmBox!=null) {
						parentPalmBox.onAxeHit();
						SoundSystem.Singleton.OnWoodDestruction();
						return;
					}
				} else {
					par = null;
				}
				
				Buildable buildable = go.GetComponent<Buildable>();
				PalmBox palmBox = go.GetComponent<PalmBox>();
				
				if (buildable != null) {//when destroy raft item - pickup planks
					// Each axe hit deals 25 damage. Once applyDamage reports the buildable
					// destroyed, the removal is sent over the network and one plank goes into the
					// inventory; otherwise the remaining health is shown.
					if (buildable.applyDamage(25)) {
						NetworkManager.Singleton.onLocalPlayerDestroyedBuildable(buildable);
						UIGamePlayMain.Singleton.API_ShowNotification("你摧毁了"+buildable.getStringName()+"!");
						InventorySystem.Singleton.addItem(ItemType.Plank,1,false);
					} else {
						int h = buildable.health;
						UIGamePlayMain.Singleton.API_ShowNotification("你损坏了"+buildable.getStringName()+"健康值剩余："+h+"!");
					}
					SoundSystem.Singleton.OnWoodDestruction();
				} else if (palmBox != null) {
					if (palmBox.applyDamage(25)) {
						UIGamePlayMain.Singleton.API_ShowNotification("你摧毁了棕榈木盒子！");
						InventorySystem.Singleton.addItem(ItemType.Plank,1,false);
					} else {
						int h = palmBox.health;
						UIGamePlayMain.Singleton.API_ShowNotification("你损坏了棕榈木盒子，健康剩余："+h+"!");
					}
					SoundSystem.Singleton.OnWoodDestruction();
				} else {
					// go is dropped from createdObjects in the same frame that its destruction is
					// scheduled.
					GameObject.Destroy(go);
					Singleton.onObjectDestroyed(go);

					if (buildable!=null) {
						BuildSystem.Singleton.removeBuildable(buildable);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clamps to maxTime and turns hold time into holdFrac: with maxTime 1, a 0.4 s hold gives 0.4
	/// and a 1.7 s hold gives 1. The same fraction fills the on-screen hold circle.
	/// </summary>
	public void updateHoldTime(float holdTime) {
		if (holdTime > maxTime) {
			holdTime = maxTime;
		}
		holdFrac = holdTime/maxTime;
		
		UIGamePlayMain.Singleton.API_SetFracCircleFrac(holdFrac);
	}
	
	/// <summary>
	/// Only the hook in hand, and the rod while it winds up or waits for release, track hold
	/// strength; other items ignore held input.
	/// </summary>
	public override void OnUseHeld(float holdTime)
	{
		if ((activeItem == ItemType.Hook)&&(hookState == HookState.InHand)) {
			updateHoldTime(holdTime);
		}
		if ((activeItem == ItemType.FishingRod)&&(!bDuringFishing)) {
			if ((hookState == HookState.WaitForReleaseBeforeReturningToHand)||(hookState == HookState.FlyingToTarget)) {
				updateHoldTime(holdTime);
			}
		}
	}
	
	public override void OnUseBegin() {
		bUseHeld = true;
	}
	
	/// <summary>
	/// Releasing use throws the hook when it is in hand. The clone starts at the hand model's pose
	/// with its collider off, so it gathers nothing in flight, and the hand model is hidden.
	/// hookFlyTime starts at -0.1 - holdFrac, for example -0.6 for holdFrac 0.5.
	/// </summary>
	public override void OnUseEnd(float holdTime) {
		
		bUseHeld = false;
		
		if ((activeItem == ItemType.Hook)&&(hookState == HookState.InHand)) {
			
			updateHoldTime(holdTime);
			
			SoundSystem.Singleton.OnThrowGeneric();
			
			hookState = HookState.FlyingToTarget;
			
			if (activeHook==null) {
				activeHook = GameObject.Instantiate(cam_hook);
			} else {
				activeHook.active = true;
			}
			
			showLineRenderer();
			
			cam_hook.active = false;
			
			activeHook.GetComponent<Collider>().enabled = false;
			activeHook.transform.SetParent(null);
			activeHook.transform.position = cam_hook.transform.position;
			activeHook.transform.rotation = cam_hook.transform.rotation;
			
			Vector3 curEuler = activeHook.transform.rotation.eulerAngles;
			
			// The roll is zeroed, so the hook levels out while it flies.
			tgQ = Quaternion.Euler(curEuler.x, curEuler.y, 0);
			
			hookFlyTime = -0.1f-holdFrac;
		}
	}
	
	/// <summary>
	/// Does nothing when the target is unchanged; otherwise it restores the previous object's
	/// colour and tints the new one dark grey. Passing null just clears the tint.
	/// </summary>
	public void setAxeHighLight(GameObject go) {
		if (go==lastAxeHL) {
			return;
		}
		
		if (lastAxeHL!=null) {
			BuildSystem.Singleton.restoreObjectColor(lastAxeHL);
		}
		
		if (go!=null) {
			BuildSystem.Singleton.setObjectColor(go, darkGrey);
		}
		
		lastAxeHL = go;
	}
	
	/// <summary>
	/// Called every frame while the axe is held, so the tint follows whatever the melee ray hits.
	/// </summary>
	public void updateAxeHighLight() {
		GameObject go = doMeleeRay();
		
		setAxeHighLight(go);
	}
	
	public bool isPlacingItemOnMap() {
		if (creatingObject == null) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Chest, Cooker and WaterPurifier turn about their local Y axis; every other placeable turns
	/// about its local Z axis.
	/// </summary>
	void rotateCreatingObject(float delta) {
		if (activeItem == ItemType.Chest) {
			creatingObject.transform.Rotate(0,delta,0);
		} else if (activeItem == ItemType.Cooker) {
			creatingObject.transform.Rotate(0,delta,0);
		} else if (activeItem == ItemType.WaterPurifier) {
			creatingObject.transform.Rotate(0,delta,0);
		} else {
			creatingObject.transform.Rotate(0,0,delta);
		}
	}
	
	/// <summary>
	/// A release before minRotTime (0.25 s) counts as a tap and snaps the preview 90 degrees;
	/// longer holds were already turned in OnRotateHeld and get no snap.
	/// </summary>
	public override void OnRotateEnd(float holdTime) {
		if (creatingObject == null) {
			return;
		}
		
		if (holdTime < minRotTime) {
			rotateCreatingObject(90f);
		}
	}
	
	/// <summary>
	/// After 0.25 s of holding, the preview turns 30 degrees per second.
	/// </summary>
	public override void OnRotateHeld(float holdTime) {
		if (creatingObject == null) {
			return;
		}
		
		if (holdTime > minRotTime) {
			rotateCreatingObject(Time.deltaTime*30);
		}
	}
	
	//called when press screen
	void placeSelectedItemOnMap() {
		// Commits the preview: its colliders and Chest or Bed buttons come back, it joins
		// createdObjects, and its pose is reported to the network. creatingObject is cleared
		// before setActiveItem, which would otherwise destroy the object just placed; one of the
		// item is then taken from the inventory.
		foreach (BoxCollider c in creatingObject.GetComponents(typeof(BoxCollider)))  {
			c.enabled = true;
		}
		if (creatingObject.GetComponent<Chest>() != null) {
			creatingObject.GetComponent<Chest>().forceButtonShow();
		}
		if (creatingObject.GetComponent<BedScript>() != null) {
			creatingObject.GetComponent<BedScript>().forceButtonShow();
		}
		
		createdObjects.Add(creatingObject);

		if (NetworkManager.Singleton != null) {
			NetworkManager.Singleton.onLocalPlayerPlacedItem(activeItem, creatingObject.transform.position, creatingObject.transform.rotation);
		}
		
		creatingObject = null;
		UIGamePlayMain.Singleton.API_ShowNotification("恭喜，你建造了一个"+Localize.inject_translate(activeItem.ToString())+"!");
		InventorySystem.Singleton.takeFunds(activeItem,1);
		setActiveItem(ItemType.None, false);
	}
	
	/// <summary>
	/// Waits until the map is ready, then runs one branch for the active item. Axe, torch, hammer
	/// and crowbar are handled after the chain, because none of the chain's branches match them.
	/// </summary>
	public void Update() {

		if (!MapSystem.bMapReady) {
			return;
		}

		// Placeable items: the placement check reads placePos from the previous frame, before the
		// ray below refreshes it, so the object lands where the preview was last shown. A preview
		// farther than maxSpawnDist is hidden and cannot be placed.
		if ((activeItem == ItemType.WaterPurifier)||
		    (activeItem == ItemType.Cooker)||
		    (activeItem == ItemType.SeedPot)||
		    (activeItem == ItemType.PalmBox)||
				(activeItem == ItemType.Table)||
				(activeItem == ItemType.Bench)||
				(activeItem == ItemType.Chair)||
				(activeItem == ItemType.StandingTorch)||
				(activeItem == ItemType.Chest)||
		    (activeItem == ItemType.Bed)) {

			float d = calcCamDistToSpawnPos();

			if (d > maxSpawnDist) {
				if (creatingObject!=null) {
					creatingObject.active = false;
				}
			} else {
				if (creatingObject!=null) {
					if (creatingObject.active) {
						
						if (UIGamePlayMain.IsbUseDownThisFrame()) {
							placeSelectedItemOnMap();
							return;
						}
					}
				}
			}
			
			Ray ray = GetCenterRay();
			RaycastHit hit;
			// Ray without a layer mask; the preview's colliders are off, so it does not block the
			// ground. Only objects tagged BuildableGround within reach move placePos and reveal
			// the preview.
			if (Physics.Raycast(ray, out hit, maxSpawnDist)) {
				
			}
			
			if (hit.collider == null) {
				return;
			}
			
			GameObject go = hit.collider.gameObject;
			if (go==null) {
				return;
			}
			
			if (go.CompareTag("BuildableGround") == false) {
				return;
			}
			
			if (Vector3.Distance(hit.point, Camera.main.transform.position) <= maxSpawnDist) {
				placePos = hit.point;

				if (creatingObject != null) {
					creatingObject.active = true;
					creatingObject.transform.position = placePos;
				}
			}
			
		} else if (activeItem == ItemType.FishingRod) {
			// Rod cycle: a press tilts the rod back (FlyingToTarget). Without a cast out, it then
			// waits for release, launches the floater, swings forward (ReturningToHand) and waits
			// in FishingRod_FlyingToTarget until the floater is in water, then returns to InHand.
			// A press with bDuringFishing set reels in instead.
			if (hookState == HookState.InHand) {
				
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					
					SoundSystem.Singleton.OnRopeSound();
					SoundSystem.Singleton.OnThrowGeneric();
					
					hookState = HookState.FlyingToTarget;
					
					
					// Reeling in: the floater is told it is being taken out, and its current spot
					// is saved as the start of the lerp.
					if (bDuringFishing) {
						UIGamePlayMain.Singleton.API_SetFracCircleFrac(0f);
						FishingRodFloater floater = fishingRodFloater.GetComponent<FishingRodFloater>();
						floater.onTakeOut();
						
						savedPos = fishingRodFloater.transform.position;
					}
				}
				
			} else if (hookState == HookState.WaitForReleaseBeforeReturningToHand) {
				// Cast on release: the floater starts at the rod tip and flies flat along the
				// camera's horizontal forward at 0.5 + 2 * holdFrac, for example 0.5 with no hold
				// and 2.5 at full hold.
				if (!bUseHeld) {
					
					hookState = HookState.ReturningToHand;
					bDuringFishing = true;
					
					fishingRodFloater.transform.position = fishingRodEnd.position;
					
					fishingRodFloater.active = true;
					FishingRodFloater floater = fishingRodFloater.GetComponent<FishingRodFloater>();
					Vector3 fw = Camera.main.transform.forward;
					fw.y = 0;
					fw.Normalize();
					
					floater.ResetFloater();
					floater.velocity = fw*(0.5f+holdFrac*2f);
					
					showLineRenderer();
					
				}

			} else if (hookState == HookState.FlyingToTarget) {
				
				// The rod tilts back at 250 degrees per second until it passes -70, about 0.28 s.
				// While reeling, frac grows from 0 to 1 over that swing and draws the floater from
				// savedPos to the tip.
				float sp = -Time.deltaTime*250f;
				curFishingRot += sp;
				cam_fishingRod.transform.Rotate(sp,0,0);
				
				float tgAngle = -70f;
				
				if (bDuringFishing) {
					float frac = (curFishingRot/tgAngle);

					fishingRodFloater.transform.position = Vector3.Lerp(savedPos, fishingRodEnd.position, frac);
				}
				
				if (curFishingRot<tgAngle) {
					
					if (!bDuringFishing) {
						hookState = HookState.WaitForReleaseBeforeReturningToHand;
					} else {
						hookState = HookState.ReturningToHand;
						
						FishingRodFloater floater = fishingRodFloater.GetComponent<FishingRodFloater>();
						if (floater.hasFish()) {
							// Random.Range on ints excludes 100, so values 51..99 (49 of 100) give
							// a tench and values 0..50 give a cod.
							if (Random.Range(0,100)>50) {
								UIGamePlayMain.Singleton.API_ShowNotification("你抓到了一只鲤鱼！它现在在你的库存中");
								InventorySystem.Singleton.addItem(ItemType.TenchFish,1,false);
							} else {
								UIGamePlayMain.Singleton.API_ShowNotification("你抓到了一只鳕鱼！它现在在你的库存中");
								InventorySystem.Singleton.addItem(ItemType.CodFish,1,false);
							}
						} else {
							UIGamePlayMain.Singleton.API_ShowNotification("抱歉，这次没有钓到鱼。再试一次！");
						}
						
						// Reeling is done: the floater and rope are hidden, and the rod swings
						// back through ReturningToHand.
						bDuringFishing = false;
						fishingRodFloater.active = false;
						hookLine.active = false;
					}
				}
			} else if (hookState == HookState.ReturningToHand) {
				
				// Forward swing at 120 degrees per second until the angle is back at or above
				// zero.
				float sp = Time.deltaTime*120f;
				curFishingRot += sp;
				cam_fishingRod.transform.Rotate(sp,0,0);
				
				if (curFishingRot>=0) {
					hookState = HookState.FishingRod_FlyingToTarget;
				}
			} else if (hookState == HookState.FishingRod_FlyingToTarget) {
				if (fishingRodFloater.GetComponent<FishingRodFloater>().isInWater()) {
					hookState = HookState.InHand;
				}
			}
		} else if (activeItem == ItemType.Spear) {
			// Spear: a press starts the thrust; the melee ray is checked once at full reach, then
			// the model slides back, and control returns once the offset drops below zero.
			if (hookState == HookState.InHand) {

				if (UIGamePlayMain.IsbUseDownThisFrame()) {

					SoundSystem.Singleton.OnThrowGeneric();

					hookState = HookState.FlyingToTarget;
				}
			} else if (hookState == HookState.FlyingToTarget) {
				
				float sp = Time.deltaTime*spearSpeed;
				curSpearForward += sp;
				cam_spear.transform.position += cam_spear.transform.forward*sp;
				
				if (curSpearForward > spearForwardOfs) {
					doMeleeAttack();
					hookState = HookState.ReturningToHand;
				}
				
			} else if (hookState == HookState.ReturningToHand) {
				
				float sp = -Time.deltaTime*spearSpeed;
				curSpearForward += sp;
				cam_spear.transform.position += cam_spear.transform.forward*sp;
				
				if (curSpearForward < 0) {
					hookState = HookState.InHand;
				}
				
			}
		} else if (activeItem == ItemType.Hook) {

			// Hook flight: each frame the hook moves along its -right axis at 4 units per second
			// plus hookDownForce times hookFlyTime. With hookFlyTime starting at -0.6, the
			// vertical term lifts the hook 0.12 per frame and turns downward after 0.6 s. Dropping
			// below y 0 ends the flight and runs a melee check from the screen centre.
			if (hookState == HookState.FlyingToTarget) {

				Vector3 hp = activeHook.transform.position;
				if (hp.y<0) {
					hookState = HookState.AtTarget;
					doMeleeAttack();
				} else {
					float fs = 4f;
					
					Vector3 right = activeHook.transform.right;
					
					hookFlyTime+=Time.deltaTime;

					activeHook.transform.position += -right*fs*Time.deltaTime + hookDownForce*hookFlyTime;
					activeHook.transform.rotation = Quaternion.Slerp(activeHook.transform.rotation, tgQ, 0.1f);
				}
			} else if (hookState == HookState.AtTarget) {
				// A press at the target starts the pull-back and turns the collider on, so the
				// hook can collect items while it returns.
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					UIGamePlayMain.Singleton.API_SetFracCircleFrac(0f);

					activeHook.GetComponent<Collider>().enabled = true;
					
					hookState = HookState.ReturningToHand;

					SoundSystem.Singleton.OnRopeSound();
				}
				
			} else if (hookState == HookState.ReturningToHand) {
				
				// Return: the hook is pulled horizontally toward the camera at 2 units per second
				// and turns to face along that path with a 90-degree yaw offset. Within 0.5 units,
				// everything HookLogic collected goes into the inventory, null entries skipped,
				// and the hand model reappears.
				Vector3 mp = Camera.main.transform.position;
				Vector3 mpd = activeHook.transform.position-mp;
				mpd.y = 0;
				
				Quaternion tq = Quaternion.LookRotation(mpd,Vector3.up);
				tq *= Quaternion.Euler(0,90f,0);
				
				
				activeHook.transform.rotation = Quaternion.Slerp(activeHook.transform.rotation, tq, 0.1f);
				
				float tm = mpd.magnitude;
				if (tm<0.5f) {
					activeHook.GetComponent<Collider>().enabled = false;

					HookLogic hl = activeHook.GetComponent<HookLogic>();
					for (int i=0;i<hl.pickedUp.Count;i++) {
						Item item = hl.pickedUp[i];
						if (item==null) {
							continue;
						}
						InventorySystem.Singleton.pickupItem(item);
					}
					
					
					
					hookLine.active = false;
					activeHook.active = false;
					
					cam_hook.active = true;
					
					hookState = HookState.InHand;
				} else {
					mpd.Normalize();
					activeHook.transform.position -= mpd*Time.deltaTime*2f;
				}
			}
		} else if (activeItem == ItemType.EmptyMug) {
			// Filling a mug: takeFunds returns how many it took, and a salt-water mug is given and
			// equipped only when it took the one empty mug.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				
				if (isLookingAtWater()) {
					int r = InventorySystem.Singleton.takeFunds(ItemType.EmptyMug,1);
					if (r == 1) {
						InventorySystem.Singleton.addItem(ItemType.SaltWaterMug,1,false);
						setActiveItem(ItemType.SaltWaterMug, false);
						UIGamePlayMain.Singleton.API_ShowNotification("你用咸水灌满了杯子。使用水");
					}
				} else {
					UIGamePlayMain.Singleton.API_ShowNotification("你必须在水边才能灌满杯子。走近点。");
				}
			}
		} else if (activeItem == ItemType.SaltWaterMug) {
			// Salt water works only on a WaterPurifier under the crosshair. An empty purifier
			// starts working and consumes the mug; a busy or finished one just shows a message.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				GameObject go = checkLookAtUseable();
				if (go != null) {
					WaterPurifier wp = go.GetComponent<WaterPurifier>();
					if (wp==null) {
						UIGamePlayMain.Singleton.API_ShowNotification("你只能在净水器上使用咸水。");
					} else {
						if (wp.state == WaterPurifierState.Empty) {
							wp.startPurifier();
							UIGamePlayMain.Singleton.API_ShowNotification("你开始了水源的净化。在它完成前请耐心等待。");
							InventorySystem.Singleton.takeFunds(ItemType.SaltWaterMug,1);
							setActiveItem(ItemType.None, false);
						} else if (wp.state == WaterPurifierState.Purifying) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个净水器在占用中。你已经提供给它咸水了。");
						} else if (wp.state == WaterPurifierState.Ready) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个净水器已经可以收集了。你需要先收集饮用水");
						}
					}
				}
			}
		} else if ((activeItem == ItemType.CookedCodFish)||(activeItem == ItemType.CookedTenchFish)) {
			// Cooked fish is eaten on a press. The eaten item is reported before it is removed
			// from the inventory, and the hand is then cleared.
			if (checkDoubleTap()) {
				PlayerLifeFunctionsSystem.Singleton.onItemEaten(activeItem);

				if (activeItem == ItemType.CookedCodFish) {
					UIGamePlayMain.Singleton.API_ShowNotification("你吃掉了熟鳕鱼。");
				} else {
					UIGamePlayMain.Singleton.API_ShowNotification("你吃掉了熟鲤鱼。");
				}
				
				InventorySystem.Singleton.takeFunds(activeItem,1);
				setActiveItem(ItemType.None, false);
			}
		} else if ((activeItem == ItemType.CodFish)||(activeItem == ItemType.TenchFish)) {
			// Raw fish on an empty Cooker starts cooking and stays in hand while more remain. When
			// the crosshair hits nothing on layer 10, the same press eats it raw instead.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				GameObject go = checkLookAtUseable();
				if (go != null) {
					Cooker c = go.GetComponent<Cooker>();
					if (c==null) {
						UIGamePlayMain.Singleton.API_ShowNotification("你只能在炊具上使用鱼。");
					} else {
						if (c.state == CookerState.Empty) {
							
							if (activeItem == ItemType.CodFish) {
								c.startCooking(activeItem);
							} else {
								c.startCooking(activeItem);
							}

							UIGamePlayMain.Singleton.API_ShowNotification("你开始了烹饪。");
							InventorySystem.Singleton.takeFunds(activeItem,1);

							// The hand keeps the fish while more of it is left, else it is cleared.
							if (InventorySystem.Singleton.hasItem(activeItem, 1)) {
								setActiveItem(activeItem, false);
							}else {
								setActiveItem(ItemType.None, false);
							}

						} else if (c.state == CookerState.Cooking) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个炊具在占用中。你已经提供给它食物了。");
						} else if (c.state == CookerState.Ready) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个炊具已经可以收集了。你应该先收集熟食");
						}
					}
				} else {
					if (checkDoubleTap()) {
						PlayerLifeFunctionsSystem.Singleton.onItemEaten(activeItem);

						if (activeItem == ItemType.CodFish) {
							UIGamePlayMain.Singleton.API_ShowNotification("你吃了生鳕鱼。");
						} else {
							UIGamePlayMain.Singleton.API_ShowNotification("你吃了生鲤鱼。");
						}
						
						InventorySystem.Singleton.takeFunds(activeItem,1);
						setActiveItem(ItemType.None, false);
					}
				}
			}
		} else if (activeItem == ItemType.Potato) {
			// Potato: a Cooker on the object takes precedence over a SeedBox on it, and a SeedBox
			// with free slots plants the potato. Either way, the hand keeps the potato while more
			// remain.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				GameObject go = checkLookAtUseable();
				if (go != null) {
					Cooker c = go.GetComponent<Cooker>();
					SeedBox s = go.GetComponent<SeedBox>();
					if (c!=null) {
						if (c.state == CookerState.Empty) {
							c.startCooking(ItemType.Potato);
							UIGamePlayMain.Singleton.API_ShowNotification("你开始了烹饪。");
							InventorySystem.Singleton.takeFunds(ItemType.Potato,1);

							if (InventorySystem.Singleton.hasItem(activeItem, 1)) {
								setActiveItem(activeItem, false);
							}else {
								setActiveItem(ItemType.None, false);
							}

						} else if (c.state == CookerState.Cooking) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个炊具在占用中。你已经提供给它食物了。");
						} else if (c.state == CookerState.Ready) {
							UIGamePlayMain.Singleton.API_ShowNotification("这个炊具已经可以收集了。你应该先收集熟食");
						}
					} else if (s!=null) {
						if (s.getFreeSlots()!=0) {
							s.addSeed(ItemType.Potato);
							UIGamePlayMain.Singleton.API_ShowNotification("你种植了土豆。在它长成之前请耐心等待……");
							InventorySystem.Singleton.takeFunds(ItemType.Potato,1);

							if (InventorySystem.Singleton.hasItem(ItemType.Potato, 1)) {
								setActiveItem(ItemType.Potato, false);
							}else {
								setActiveItem(ItemType.None, false);
							}

						} else {
							UIGamePlayMain.Singleton.API_ShowNotification("这个种子盒已经满了。");
						}
					} else {
						UIGamePlayMain.Singleton.API_ShowNotification("你只能在炊具或种子盒中使用土豆。");
					}
				} else {
					if (checkDoubleTap()) {
						PlayerLifeFunctionsSystem.Singleton.onItemEaten(activeItem);

						UIGamePlayMain.Singleton.API_ShowNotification("你吃了生土豆。");
						
						InventorySystem.Singleton.takeFunds(ItemType.Potato,1);
						setActiveItem(ItemType.None, false);
					}
				}
			}
		} else if (activeItem == ItemType.Seeds) {
			// Seeds plant only into an empty PalmBox. Any SeedBox shows the full message whatever
			// its slots, and a press at nothing does nothing.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				GameObject go = checkLookAtUseable();
				if (go != null) {
					PalmBox p = go.GetComponent<PalmBox>();
					SeedBox s = go.GetComponent<SeedBox>();
					if (p!=null) {
						if (p.state == PalmBoxState.Empty) {
							p.startGrowing();
							UIGamePlayMain.Singleton.API_ShowNotification("你种植了树。在它长成之前请耐心等待……");
							InventorySystem.Singleton.takeFunds(ItemType.Seeds,1);
							setActiveItem(ItemType.None, false);
						} else if (p.state == PalmBoxState.Growing) {
							UIGamePlayMain.Singleton.API_ShowNotification("这里已经有一棵正在成长的树了。");
						} else if (p.state == PalmBoxState.Ready) {
							UIGamePlayMain.Singleton.API_ShowNotification("这里已经有一棵完全长成的树了。现在可以砍倒它了。");
						}
					} else if (s!=null) {
						UIGamePlayMain.Singleton.API_ShowNotification("这个种子盒已经满了。");
					} else {
						UIGamePlayMain.Singleton.API_ShowNotification("你只能在大种子盒中使用种子。");
					}
				}
			}
		} else if (activeItem == ItemType.CookedPotato) {
			if (checkDoubleTap()) {
				PlayerLifeFunctionsSystem.Singleton.onItemEaten(activeItem);

				UIGamePlayMain.Singleton.API_ShowNotification("你吃了熟土豆。");
				
				InventorySystem.Singleton.takeFunds(ItemType.CookedPotato,1);
				setActiveItem(ItemType.None, false);
			}
		} else if (activeItem == ItemType.DrinkableWaterMug) {
			// Drinking swaps the water mug for an empty mug and equips the empty mug.
			if (UIGamePlayMain.IsbUseDownThisFrame()) {
				
				PlayerLifeFunctionsSystem.Singleton.onItemEaten(activeItem);
				
				UIGamePlayMain.Singleton.API_ShowNotification("你喝了饮用水。");
				InventorySystem.Singleton.takeFunds(ItemType.DrinkableWaterMug,1);
				InventorySystem.Singleton.addItem(ItemType.EmptyMug,1,false);
				
				setActiveItem(ItemType.EmptyMug, false);
			}
		}
		
		// Axe swing: forward at 500 degrees per second past 50 (about 0.1 s), then back at 180 per
		// second. The hit is checked on the return to zero, not at the top of the swing. The
		// highlight updates every frame in every phase.
		if (activeItem == ItemType.Axe) {
			updateAxeHighLight();
			
			if (hookState == HookState.InHand) {
				
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					hookState = HookState.FlyingToTarget;

					SoundSystem.Singleton.OnThrowGeneric();
				}
				
			} else if (hookState == HookState.FlyingToTarget) {
				
				float sp = Time.deltaTime*500f;
				curFishingRot += sp;
				cam_axe.transform.Rotate(sp,0,0);
				
				float tgAngle = 50f;
				
				if (curFishingRot>tgAngle) {
					
					hookState = HookState.ReturningToHand;
					
				}
			} else if (hookState == HookState.ReturningToHand) {
				
				float sp = -Time.deltaTime*180f;
				curFishingRot += sp;
				cam_axe.transform.Rotate(sp,0,0);
				
				if (curFishingRot<=0) {
					
					doMeleeAttack();
					
					hookState = HookState.InHand;//all done immediately
				}
			}
		}
		
		// The flame child is forced off while it sits below y 0, the code's water test; otherwise
		// a press toggles it.
		if (activeItem == ItemType.Torch) {
			GameObject go = cam_torch.transform.GetChild(0).gameObject;
			bool bWater = go.transform.position.y < 0;
			if (bWater) {
				go.active = false;
			} else {
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					go.active = !go.active;

					SoundSystem.Singleton.OnTorchSwitch();
				}
			}
		}
		
		// Hammer: out at 700 degrees per second past 80, back at 240. The state returns to InHand
		// before the melee check, which plays the hammer sound on every swing.
		if (activeItem == ItemType.Hammer) {
			if (hookState == HookState.InHand) {
				
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					hookState = HookState.FlyingToTarget;
					SoundSystem.Singleton.OnThrowGeneric();
				}
				
			} else if (hookState == HookState.FlyingToTarget) {
				
				float sp = Time.deltaTime*700f;
				curFishingRot += sp;
				cam_hammer.transform.Rotate(sp,0,0);
				
				float tgAngle = 80f;
				
				if (curFishingRot>tgAngle) {
					
					hookState = HookState.ReturningToHand;
					
				}
			} else if (hookState == HookState.ReturningToHand) {
				
				float sp = -Time.deltaTime*240f;
				curFishingRot += sp;
				cam_hammer.transform.Rotate(sp,0,0);
				
				if (curFishingRot<=0) {
					
					hookState = HookState.InHand;

					doMeleeAttack();
				}
			} 
		}

		// Crowbar: out at 400 degrees per second past 30, back at 300, then the melee check; for
		// this item doMeleeAttack acts only on shark hits.
		if (activeItem == ItemType.Crowbar) {
			if (hookState == HookState.InHand) {
				
				if (UIGamePlayMain.IsbUseDownThisFrame()) {
					hookState = HookState.FlyingToTarget;

					SoundSystem.Singleton.OnThrowGeneric();
				}
				
			} else if (hookState == HookState.FlyingToTarget) {
				
				float sp = Time.deltaTime*400f;
				curFishingRot += sp;
				cam_crowbar.transform.Rotate(sp,0,0);
				
				float tgAngle = 30f;
				
				if (curFishingRot>tgAngle) {
					
					hookState = HookState.ReturningToHand;
					
				}
			} else if (hookState == HookState.ReturningToHand) {
				
				float sp = -Time.deltaTime*300f;
				curFishingRot += sp;
				cam_crowbar.transform.Rotate(sp,0,0);
				
				if (curFishingRot<=0) {
					
					doMeleeAttack();
					
					hookState = HookState.InHand;
				}
			} 
		}
	}
}
