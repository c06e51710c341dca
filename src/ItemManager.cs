/*
 * Spawns pooled scene objects at random free spots on the terrain and respawns them after
 * collection. A scene index picks Resources paths through ItemConfig.ItemDicNum. LoadPrefabs or
 * LoadPrefabsWithList fill the objects list, and InitItem must follow to spread instances over
 * several frames. GetCreatPoint picks points inside the margin and rerolls while a physics sphere
 * finds colliders on layers 11 or 13. Methods using _ObjPool need Start to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoSingleton_OnlyGM<ItemManager> {
    private GameObjectPool _ObjPool;
    /// <summary>
    /// Prefab list read by CreateItemDelay; each entry needs an Item component, or that step throws
    /// when reading its counts.
    /// </summary>
    public List<GameObject> objects = new List<GameObject>();

    private void Start() {
        _ObjPool = GameObjectPool.instance;
    }

    #region PartPrefabs

    public List<GameObject> PartPrefabs;

    #endregion

    #region Banana

    public GameObject RanDomPrefab;
    public GameObject AttackBuff;
    public GameObject HpBuff;
    public GameObject SpeedBuff;
    public GameObject Ground;
    public GameObject BananaPrefab;
    public GameObject GreenBananaPrefab;
    public GameObject MyDiciPrefab;
    public GameObject EnemyDiciPrefab;
    public GameObject DaodanPrefab;
    public float PartOffset=3;
    public int BuffMarginBorder=30;
    public int ItemMarginBorder=40;
    public int MaxNum=300;
    /// <summary>
    /// Buff count per type in InitBuff: 4 attack buffs, 4 hp buffs, and half as many speed buffs,
    /// 2.
    /// </summary>
    int MaxBuff = 4;
    /// <summary>
    /// One shared 0.5 s wait reused by every respawn coroutine, so no new wait object is made per
    /// collection.
    /// </summary>
    WaitForSeconds SecondsDur = new WaitForSeconds(0.5f);
    /// <summary>
    /// Multiplies each item's random count; LoadPrefabs lowers it to 0.2 for later spawns, while
    /// LoadPrefabsWithList leaves it as it is.
    /// </summary>
    public float NumScale = 0.4f;
    #endregion

    #region CreateItem

/// <summary>
/// 生成Banana
/// </summary>

    public GameObject CreateBanana(Vector3 createPoint, bool useGreen = false) {
        // Both banana kinds use their own pool key and a random yaw in whole degrees from 0 to
        // 359.
        if (useGreen) {
            return GameObjectPool.instance.CreateObject("GreenBanana", this.GreenBananaPrefab,
                createPoint, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
        }

        return GameObjectPool.instance.CreateObject("Banana", this.BananaPrefab, createPoint,
            Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
    }

    public GameObject CreateDici(Vector3 createPoint,bool isPlayer=false) {
        if (isPlayer) {
            return GameObjectPool.instance.CreateObject( "Dici_Green", this.MyDiciPrefab, createPoint, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
        }
        else  {
            return GameObjectPool.instance.CreateObject( "Dici_Red", this.EnemyDiciPrefab, createPoint, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
        }
    }
    public GameObject CreateDaodan(Vector3 createPoint,bool isPlayer=false) {
        return GameObjectPool.instance.CreateObject( "Daodan", this.DaodanPrefab, createPoint, Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0));
    }
    public static bool CheckIsSpSkin(int modelIndex) {
        // Only model indices 2 and 5 count; CreatePartsAtPoint maps them to part prefabs 4 and 5.
        return modelIndex == 2 || modelIndex == 5;
    }
    #endregion

    public void LoadGround(int sceneIndex) {
        // Ground is scaled to the terrain size on x and z; the material path uses the plain index,
        // so scene 3 loads ScenePrefab/3/Ground/Ground.
        Ground.transform.localScale = new Vector3(GameTerrainConfig.Width, 1, GameTerrainConfig.Height);
        Ground.GetComponent<MeshRenderer>().material =
            Resources.Load<Material>(string.Format("ScenePrefab/{0:G}/Ground/Ground", sceneIndex));
    }
    public void LoadPrefabsWithList(List<string> nameList,int sceneIndex) {
        objects.Clear();
        // Unlike LoadPrefabs, this also instantiates the ScenePrefab/SceneComplete piece for the
        // index and keeps NumScale unchanged; an index missing from ItemDicNum throws
        // KeyNotFoundException after that piece is created.
        CreateScenenComplete(sceneIndex);
        for (int i = 0; i < nameList.Count; i++) {
            // The path is the scene name from ItemDicNum, then the prefab name; a failed
            // Resources.Load adds null to the list.
            objects.Add(Resources.Load<GameObject>(string.Format("ScenePrefab/{0}/{1}", ItemConfig.ItemDicNum[sceneIndex], nameList[i])));
        }

    }
    public void LoadPrefabs(List<string> nameList,int sceneIndex) {
        objects.Clear();
        NumScale = 0.2f;
        for (int i = 0; i < nameList.Count; i++) {
            objects.Add(Resources.Load<GameObject>(string.Format("ScenePrefab/{0}/{1}",ItemConfig.ItemDicNum[sceneIndex], nameList[i])));
        }
    }
   
    /// <summary>
    /// 加载上下左右场景桥接部分
    /// </summary>
    public Transform CreateScenenComplete(int sceneIndex) {
        // Parented under this manager at the origin with no rotation.
        GameObject targetComplete =
            GameObject.Instantiate(Resources.Load<GameObject>(string.Format("ScenePrefab/SceneComplete/{0:G}", sceneIndex)),
                Vector3.zero, Quaternion.identity, this.transform);
        return targetComplete.transform;
    }
    public void InitItem() {
        StartCoroutine(CreateItemDelay());
    }
    public IEnumerator CreateItemDelay() {
        for (int i = 0; i < objects.Count; i++) {
            GameObject currentItem = null;
            Item itemPrefab = objects[i].GetComponent<Item>();

            // The count is scaled and truncated: 50 at NumScale 0.4 gives 20, while 2 at 0.2 gives
            // 0, so nothing spawns.
            int CreateNum = UnityEngine.Random.Range(itemPrefab.MinNum, itemPrefab.MaxNum);
            CreateNum = (int)(CreateNum * NumScale);
            for (int j = 0; j < CreateNum; j++) {
                currentItem = _ObjPool.CreateObject("SceneItem", objects[i], Vector3.zero, Quaternion.identity);
                currentItem.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
                currentItem.transform.position =
                    GetCreatPoint(currentItem.GetComponent<SceneResource>());
                // Yields after each even j, so the first frame spawns one instance and each later
                // frame two, spreading large counts over many frames.
                if (j % 2 == 0) {
                    yield return null;
                }
            }
        }
    }

    public void InitBuff() {
        GameObject currentObject;
        for (int i = 0; i < MaxBuff; i++) {
            // The pool key is the prefab's name, so each buff type is pooled separately.
            currentObject = _ObjPool.CreateObject(this.AttackBuff.name, this.AttackBuff, Vector3.zero,
                Quaternion.identity);
            currentObject.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
            currentObject.transform.position = GetCreatPoint(currentObject.GetComponent<SceneResource>());
        }

        for (int i = 0; i < MaxBuff; i++) {
            currentObject = _ObjPool.CreateObject(this.HpBuff.name, this.HpBuff, Vector3.zero, Quaternion.identity);
            currentObject.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
            currentObject.transform.position = GetCreatPoint(currentObject.GetComponent<SceneResource>());
        }

        for (int i = 0; i < MaxBuff / 2; i++) {
            currentObject = _ObjPool.CreateObject(this.SpeedBuff.name, this.SpeedBuff, Vector3.zero,
                Quaternion.identity);
            currentObject.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
            currentObject.transform.position = GetCreatPoint(currentObject.GetComponent<SceneResource>());
        }
    }
    public void InitBuff(Vector3 position) {
        for (int i = 0; i < MaxBuff; i++) {
            GameObject currentObject;

            // Only i equal to 1 makes an attack buff, so with MaxBuff 4 that is one attack buff
            // and three hp buffs around position.
            if (i == 1) {
                currentObject = _ObjPool.CreateObject(this.AttackBuff.name, this.AttackBuff, Vector3.zero,
                    Quaternion.identity);
            }
            else {
                currentObject = _ObjPool.CreateObject(this.HpBuff.name, this.HpBuff, Vector3.zero,
                    Quaternion.identity);
            }


            currentObject.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
            // Integer Range(-2, 2) picks from -2 to 1 on each axis, then multiplies by 5 to 9, so
            // each axis is offset by up to 18 units, or not at all.
            currentObject.transform.position = position + new Vector3(UnityEngine.Random.Range(-2, 2), 0,
                                                   UnityEngine.Random.Range(-2, 2)) *
                                               UnityEngine.Random.Range(5, 10);
        }
    }
    public void CollectItem(GameObject item,bool create=true) {
        // Disabled right away; when create is true the same object reappears at a new random spot
        // 0.5 s later, otherwise it stays inactive.
        item.SetActive(false);
        item.GetComponent<SceneResource>().CleanTarget();
        if (create) {
            StartCoroutine(Resetobject(item));
        }
        
    }
    public IEnumerator Resetobject(GameObject item,float y=0) {
        // The shared wait runs in scaled time, so pausing the game also delays respawns.
        yield return SecondsDur;
        item.GetComponent<SceneResource>().CleanTarget();
        item.transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0f);
        item.transform.position = GetCreatPoint(item.GetComponent<SceneResource>(),y);
        item.SetActive(true);
    }
    /// <summary>
    /// 获取出生点
    /// </summary>
    Vector3 GetCreatPoint(SceneResource resobj,float y=0) {
        Vector3 creatPoint = Vector3.zero;
        // Both axes keep ItemMarginBorder away from each terrain edge; y stays 0.
        creatPoint.x = UnityEngine.Random.Range(ItemMarginBorder, GameTerrainConfig.Width - ItemMarginBorder);
        creatPoint.z = UnityEngine.Random.Range(ItemMarginBorder, GameTerrainConfig.Height - ItemMarginBorder);
        
        // Up to 50 rerolls follow the first try; if all of them overlap, the last point is
        // returned anyway, so crowded maps can still stack objects.
        int count = 50;
        while (CheckPointHasObject(creatPoint, resobj.CheckRadius)) {
            creatPoint.x = UnityEngine.Random.Range(ItemMarginBorder, GameTerrainConfig.Width - ItemMarginBorder);
            creatPoint.z = UnityEngine.Random.Range(ItemMarginBorder, GameTerrainConfig.Height - ItemMarginBorder);
            count--;
            if (count==0) {
                break;
            }
        }
        return creatPoint;
    }
    bool CheckPointHasObject(Vector3 point,float radius) {
        // Any collider on layer 11 or 13 within the radius counts as occupied; other layers are
        // ignored.
        Collider[] cols= Physics.OverlapSphere(point, radius, (1<<11) | (1<<13));
        return cols.Length > 0;
    }
    public void CollectBuff(GameObject buff) {
        buff.SetActive(false);
        buff.GetComponent<SceneResource>().CleanTarget();
        // Buffs always respawn, unlike CollectItem, where respawning depends on the create flag.
        StartCoroutine(Resetobject(buff));
    }
    public void CollectPart(GameObject item,bool create=false) {
        item.GetComponent<SceneResource>().CleanTarget();
        // Parts go back to the pool and are not respawned.
        _ObjPool.CollectObject(item);
    }

    public GameObject[] CreateParts(Vector3 createPoint,int skinIndex,int createNum) {
        GameObject[] allCreatePart=new GameObject[createNum];
        // One radius serves every part in the call; rotating (1,0,1)·radius puts each part
        // radius·√2 from the centre on a random bearing, about 5.66 at radius 4.
        float radius = UnityEngine.Random.Range(3f, 5f);
        // Half the parts use prefab 0 and half use prefab 1; an odd createNum leaves the last
        // array slot null, so 5 fills only slots 0 to 3.
        for (int i = 0; i < createNum/2; i++) {
            allCreatePart[i]= GameObjectPool.instance.CreateObject(PartPrefabs[0].name, PartPrefabs[0], createPoint+Quaternion.Euler(0,UnityEngine.Random.Range(0,360),0)*new Vector3(1,0,1)*radius , Quaternion.Euler(0,UnityEngine.Random.Range(-179,179),0));
        }

        for (int i = 0; i < createNum/2; i++) {
            allCreatePart[createNum/2+i]= GameObjectPool.instance.CreateObject(PartPrefabs[1].name, PartPrefabs[1], createPoint+Quaternion.Euler(0,UnityEngine.Random.Range(0,360),0)*new Vector3(1,0,1)*radius , Quaternion.Euler(0,UnityEngine.Random.Range(-179,179),0));
        }
        return allCreatePart;
    }
    public void CreatePartsAtPoint(Vector3 createPoint,int modelIndex,int skinIndex) {
        int partLevel = UnityEngine.Random.Range(0, 10);
        // partLevel runs from 0 to 9: 0–2 give scale 0.8, 3–6 give 1.0 and 7–9 give 1.2, which is
        // 30%, 40% and 30%.
        float LocalScale=partLevel < 3 ? 0.8f : partLevel < 7 ? 1f : 1.2f;
        if (CheckIsSpSkin(modelIndex)) {
            int partNum = modelIndex == 2?4:5;
            GameObjectPool.instance.CreateObject(PartPrefabs[partNum].name, PartPrefabs[partNum], new Vector3(createPoint.x,createPoint.y, createPoint.z),Quaternion.Euler(0,UnityEngine.Random.Range(-179,179),0)).transform.localScale=new Vector3(LocalScale,LocalScale,LocalScale);
        }
        else {
            // Other models pick the part prefab by skinIndex, which must be a valid PartPrefabs
            // index.
            GameObjectPool.instance.CreateObject(PartPrefabs[skinIndex].name, PartPrefabs[skinIndex], new Vector3(createPoint.x,createPoint.y, createPoint.z),Quaternion.Euler(0,UnityEngine.Random.Range(-179,179),0)).transform.localScale=new Vector3(LocalScale,LocalScale,LocalScale);
        }
        
    }
}
