/*
 * Keeps a static table of item names and descriptions, works out item gold values, and keeps a
 * stream of floating item prefabs spawning upstream of the build area along a fixed water
 * direction. Init fills the table, sets the singleton and seeds 15 floating items. After that,
 * each Update counts down a timer and, when it runs out, spawns a random wave of one to five
 * items. Spawning reads the bounds of BuildSystem.Singleton, and prefab lookup reads
 * PlayerSystem.Singleton, so both must exist before these calls. The static helpers map between
 * item types, placeable prefabs and the components on placed objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSystem : ISystem
{
  /// <summary>
  /// Direction the water flows. The default is +z, so items spawned at low z drift toward higher z.
  /// </summary>
  private Vector3 waterDirection = new Vector3(0.0f, 0.0f, 1f);
  /// <summary>
  /// Speed in units per second, used only to compute cd.
  /// </summary>
  private float waterSpeed = 0.5f;
  public GameObject[] itemPrefabs;
  private float timeUntilNextItem = 0.0f;
  public static ItemSystem Singleton;
  /// <summary>
  /// Static and shared by every instance. It holds only the types that Init adds.
  /// </summary>
  public static Dictionary<ItemType, ItemInfo> ItemInfos = new Dictionary<ItemType, ItemInfo>();
  /// <summary>
  /// Displacement of the water for the current frame, recomputed on each updateFloatingItems call;
  /// for example, dt 0.02 gives (0, 0, 0.01).
  /// </summary>
  public Vector3 cd;

  public static ItemInfo API_GetItemInfo( ItemType item)
  {
    // Returns null for any type Init did not add, such as ItemType.None.
    if (!ItemInfos.ContainsKey(item))
      return null;
    return ItemInfos[item];
  }

  public int getGoldValue(ItemType t)
  {
    // The recipe is looked up before the fixed prices, but it is only used when none of the fixed
    // cases match. A type with a recipe that is also listed below keeps its fixed price.
    CraftableDef craftableDef = CraftSystem.Singleton.findDefForItem(t);
    int value = 0;
    if (t == ItemType.Plank)
      value = 4;
    else if (t == ItemType.Leaves)
      value = 3;
    else if (t == ItemType.Scrap)
      value = 4;
    else if (t == ItemType.Potato || t == ItemType.TenchFish || t == ItemType.CodFish)
      value = 4;
    else if (t == ItemType.CookedCodFish || t == ItemType.CookedPotato || t == ItemType.CookedTenchFish)
      value = 6;
    else if (craftableDef != null)
    {
      // The value is the sum over the recipe of count times ingredient value, found recursively;
      // for example, 2 Plank and 3 Leaves give 2*4 + 3*3 = 17.
      for (int index = 0; index < craftableDef.reqCnts.Length; ++index)
        value += craftableDef.reqCnts[index] * this.getGoldValue(craftableDef.reqTypes[index]);
    }
    else
      value = 15;
    return value;
  }

  /// <summary>
  /// The table is cleared first, so a second Init (a new game) fills it anew.
  /// </summary>
  public override void Init()
  {
    // Dictionary.Add throws on a duplicate key, so the table must be empty before the entries
    // below are added.
    ItemInfos.Clear();
    ItemInfos.Add(ItemType.Cooker, new ItemInfo("锅", "烹饪你的鱼和土豆的最好方式。"));
    ItemInfos.Add(ItemType.WaterPurifier, new ItemInfo("净水器", "净化海水使其可以饮用。"));
    ItemInfos.Add(ItemType.Hammer, new ItemInfo("锤子", "用这个来扩展你的救生艇，建造墙壁，台阶 "));
    ItemInfos.Add(ItemType.Hook, new ItemInfo("钩子", "用这个从海里获取更多物品。"));
    ItemInfos.Add(ItemType.Spear, new ItemInfo("长矛", "用这个来恐吓鲨鱼。"));
    ItemInfos.Add(ItemType.Axe, new ItemInfo("斧头", "可以用来砍东西."));
    ItemInfos.Add(ItemType.Rope, new ItemInfo("绳子", "在制作其他东西时非常实用。"));
    ItemInfos.Add(ItemType.EmptyMug, new ItemInfo("马克杯", "将它灌满水并使用净化器净化。"));
    ItemInfos.Add(ItemType.FishingRod, new ItemInfo("钓竿", "用这个来抓鱼并吃掉它们。"));
    ItemInfos.Add(ItemType.Leaves, new ItemInfo("叶子", "用它们来制作绳索。"));
    ItemInfos.Add(ItemType.Plank, new ItemInfo("木板", "在建造许多东西时都能派上用场。"));
    ItemInfos.Add(ItemType.SaltWaterMug, new ItemInfo("咸水", "使用净化器净化这个来得到饮用水。"));
    ItemInfos.Add(ItemType.DrinkableWaterMug, new ItemInfo("水", "在你口渴时喝水。"));
    ItemInfos.Add(ItemType.Potato, new ItemInfo("土豆", "使用炊具烹饪这个，将它种在种子盒里或吃它。"));
    ItemInfos.Add(ItemType.SeedPot, new ItemInfo("种子盒", "这这里种植一些生土豆，让它们生长。"));
    ItemInfos.Add(ItemType.CookedPotato, new ItemInfo("烹饪土豆", "熟土豆吃起来很棒。"));
    ItemInfos.Add(ItemType.Scrap, new ItemInfo("废品", "用这个来制作杯子和其他的许多东西。"));
    ItemInfos.Add(ItemType.CookedCodFish, new ItemInfo("熟鳕鱼", "熟鳕鱼吃起来很棒。"));
    ItemInfos.Add(ItemType.CodFish, new ItemInfo("鳕鱼", "使用炊具烹饪这个或生吃。"));
    ItemInfos.Add(ItemType.CookedTenchFish, new ItemInfo("熟鲤鱼", "熟鱼吃起来很棒。"));
    ItemInfos.Add(ItemType.TenchFish, new ItemInfo("鲤鱼", "使用炊具烹饪这个或生吃。"));
    ItemInfos.Add(ItemType.Seeds, new ItemInfo("棕榈树种子", "使用它们来种植一颗棕榈树。"));
    ItemInfos.Add(ItemType.PalmBox, new ItemInfo("棕盒", "将棕榈树种子种在这里，让它们生长。"));
    ItemInfos.Add(ItemType.Nails, new ItemInfo("钉子", "在制作装备之类的特殊物品时很有用"));
    ItemInfos.Add(ItemType.Crowbar, new ItemInfo("撬棍", "或许在许多事件中都有帮助。"));
    ItemInfos.Add(ItemType.Torch, new ItemInfo("火把", "很好的光源，在夜晚非常实用。"));
    ItemInfos.Add(ItemType.StandingTorch, new ItemInfo("竖起火把", "很好的光源，在夜晚非常实用。"));
    ItemInfos.Add(ItemType.Chest, new ItemInfo("箱子", "把你的物品安置在救生筏上的最好方式 。"));
    ItemInfos.Add(ItemType.Table, new ItemInfo("桌子", "放在椅子旁边挺不错。"));
    ItemInfos.Add(ItemType.Chair, new ItemInfo("椅子", "放在桌子旁边挺不错。"));
    ItemInfos.Add(ItemType.Bench, new ItemInfo("板凳", "放在桌子旁边挺不错。"));
    ItemInfos.Add(ItemType.Bed, new ItemInfo("床", "在这里睡觉以恢复你的健康并度过一些时间"));
    ItemSystem.Singleton = this;
    ItemSystem.IsLoaded = true;
    // Spawning reads the BuildSystem.Singleton bounds without a null check, so BuildSystem must be
    // set up before Init runs.
    this.resetFloatingItems();
  }

  public void resetFloatingItems()
  {
    // Only objects tagged Items that also carry an Item component are destroyed. Unity destroys
    // them at the end of the frame, not at once.
    GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("Items");
    for (int index = 0; index < gameObjectsWithTag.Length; ++index)
    {
      Item item = gameObjectsWithTag[index].GetComponent<Item>();
      if (item != null)
        UnityEngine.Object.Destroy(item.gameObject);
    }
    // The along-current offset is spread over -50 to 50 so the water already holds items at the
    // start, instead of all 15 queuing at the spawn line.
    for (int index = 0; index < 15; ++index)
      this.spawnNextFloatingItem(UnityEngine.Random.RandomRange(-50f, 50f), 0.0f);
  }

  public static bool isItemUseable(ItemType t)
  {
    // Only these four materials are refused; every other type counts as useable, even ones missing
    // from ItemInfos.
    if (t == ItemType.Plank || t == ItemType.Rope || t == ItemType.Leaves || t == ItemType.Scrap)
      return false;
    return true;
  }

  public void spawnNextFloatingItem(float ofsAlong = 0.0f, float ofsCross = 0.0f)
  {
    GameObject prefab = null;
    // Each try accepts a normal item at once, but Barrel and FloatingWoodenBox only with a 25%
    // chance. If all five tries reject, the last drawn prefab is used anyway.
    int tries = 5;
    while (tries > 0)
    {
      --tries;
      prefab = this.itemPrefabs[UnityEngine.Random.RandomRange(0, this.itemPrefabs.Length)];
      ItemType type = prefab.GetComponent<Item>().type;
      if (type == ItemType.Barrel)
      {
        if (UnityEngine.Random.Range(0, 100) < 25)
          break;
      }
      else if (type == ItemType.FloatingWoodenBox)
      {
        if (UnityEngine.Random.Range(0, 100) < 25)
          break;
      }
      else
        break;
    }
    if (prefab == null)
      return;
    // With the default direction (0,0,1), up × direction is (1,0,0), so the across axis is +x.
    Vector3 across = Vector3.Cross(Vector3.up, this.waterDirection);
    across.Normalize();
    float maxX = BuildSystem.Singleton.maxX;
    float minX = BuildSystem.Singleton.minX;
    // The item lands anywhere across the build's x range plus a 5-unit margin on each side.
    float acrossPos = UnityEngine.Random.RandomRange(minX - 5f, maxX + 5f);
    GameObject item = UnityEngine.Object.Instantiate<GameObject>(prefab);
    float alongPos = BuildSystem.Singleton.minZ - 10;
    // The start sits 10 units upstream of the build's minimum z, shifted by the offsets. With the
    // default direction, x = acrossPos + ofsCross and z = minZ - 10 + ofsAlong.
    item.transform.position = this.waterDirection * alongPos + across * acrossPos + this.waterDirection * ofsAlong + across * ofsCross;
    // The -90 pitch stands the model upright, and the random yaw varies its heading.
    item.transform.rotation = Quaternion.Euler(-90f, UnityEngine.Random.Range(0.0f, 360f), 0.0f);
  }

  public void removeItemFromList(GameObject g)
  {
  }

  public void updateFloatingItems(float dt)
  {
    this.cd = this.waterSpeed * this.waterDirection * dt;
    // The timer starts at 0, so the first call with a positive dt spawns a wave.
    this.timeUntilNextItem -= dt;
    if (this.timeUntilNextItem < 0.0f)
    {
      // The integer Range excludes the maximum, so wave is 0 to 4. Waves 0 to 3 spawn 2, 3, 4 and
      // 5 items, each with small jittered offsets so they do not overlap, and wave 4 spawns a
      // single item.
      int wave = UnityEngine.Random.Range(0, 5);
      if (wave == 0)
      {
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f));
        this.spawnNextFloatingItem();
      }
      else if (wave == 1)
      {
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem(-UnityEngine.Random.Range(0.2f, 1f), -UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem();
      }
      else if (wave == 2)
      {
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem(-UnityEngine.Random.Range(0.2f, 1f), -UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem();
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.2f, 1f), -UnityEngine.Random.Range(0.2f, 1f));
      }
      else if (wave == 3)
      {
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem(-UnityEngine.Random.Range(0.2f, 1f), -UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem();
        this.spawnNextFloatingItem(UnityEngine.Random.Range(0.2f, 1f), -UnityEngine.Random.Range(0.2f, 1f));
        this.spawnNextFloatingItem(-UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.2f, 1f));
      }
      else
        this.spawnNextFloatingItem();
      // The wait is 10 to 30 seconds until the build has more than 30 pieces. After that it is 15
      // to 30 seconds scaled by the difficulty factor.
      this.timeUntilNextItem = BuildSystem.Singleton == null || BuildSystem.Singleton.build.Count <= 30 ? UnityEngine.Random.Range(10f, 30f) : UnityEngine.Random.Range(15f, 30f) * Main.GetDifficulityInterpreted();
    }
  }

  public void Update()
  {
    this.updateFloatingItems(Time.deltaTime);
  }

  public static GameObject createItemOfType(ItemType it)
  {
    GameObject prefab = ItemSystem.findPrefabForItemType(it);
    if (prefab == null)
    {
      // Only the placeable types handled by findPrefabForItemType can be created; others log and
      // give null.
      Debug.Log("createItemOfTypeAt: Failed to find prefab for " + it);
      return null;
    }
    GameObject created = UnityEngine.Object.Instantiate<GameObject>(prefab);
    // The new object is recorded in PlayerSystem's createdObjects list, which is why this path
    // needs PlayerSystem.Singleton.
    PlayerSystem.Singleton.createdObjects.Add(created);
    return created;
  }

  public static GameObject findPrefabForItemType(ItemType it)
  {
    GameObject prefab;
    // This covers ten placeable types, each read from a prefab field on PlayerSystem.Singleton.
    // findItemTypeForObject maps the same ten back.
    if (it == ItemType.Cooker)
      prefab = PlayerSystem.Singleton.pfb_cooker;
    else if (it == ItemType.WaterPurifier)
      prefab = PlayerSystem.Singleton.pfb_waterPurifier;
    else if (it == ItemType.SeedPot)
      prefab = PlayerSystem.Singleton.pfb_seedBox;
    else if (it == ItemType.PalmBox)
      prefab = PlayerSystem.Singleton.pfb_palmBox;
    else if (it == ItemType.Table)
      prefab = PlayerSystem.Singleton.pfb_table;
    else if (it == ItemType.Bench)
      prefab = PlayerSystem.Singleton.pfb_bench;
    else if (it == ItemType.Chair)
      prefab = PlayerSystem.Singleton.pfb_chair;
    else if (it == ItemType.StandingTorch)
      prefab = PlayerSystem.Singleton.pfb_standingTorch;
    else if (it == ItemType.Chest)
      prefab = PlayerSystem.Singleton.pfb_chest;
    else if (it == ItemType.Bed)
    {
      prefab = PlayerSystem.Singleton.pfb_bed;
    }
    else
    {
      Debug.Log("物品系统：找到物品种类的部件：不支持的物品" + it);
      return null;
    }
    return prefab;
  }

  public static ItemType findItemTypeForObject(GameObject go)
  {
    // Components are tested in this fixed order and the first match wins. An object with none of
    // them gives ItemType.None.
    return go.GetComponent<WaterPurifier>() != null ? ItemType.WaterPurifier : (go.GetComponent<ChairScript>() != null ? ItemType.Chair : (go.GetComponent<Cooker>() != null ? ItemType.Cooker : (go.GetComponent<SeedBox>() != null ? ItemType.SeedPot : (go.GetComponent<PalmBox>() != null ? ItemType.PalmBox : (go.GetComponent<TableScript>() != null ? ItemType.Table : (go.GetComponent<SimpleBenchScript>() != null ? ItemType.Bench : (go.GetComponent<StandingTorchScript>() != null ? ItemType.StandingTorch : (go.GetComponent<Chest>() != null ? ItemType.Chest : (go.GetComponent<BedScript>() != null ? ItemType.Bed : ItemType.None)))))))));
  }
}
