/*
 * Wraps a SQLite save of the player's car parts: owned parts in three tables by type, a handbook
 * of unlock flags, and the player row that names the equipped body, weapon and wheel. Each public
 * method opens a new DbAccess into the shared db field, runs its queries and closes it again,
 * while the private helpers assume the connection is already open. Part rows are filled out from
 * the GetHandBookConfig singleton, and the equipped parts are pushed into GlobaldataManager so the
 * rest of the game sees the current loadout.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class OperatDB : Singleton<OperatDB>
{
    /// <summary>
    /// Shared connection handle, replaced by every public method on entry and closed before it
    /// returns.
    /// </summary>
    private DbAccess db;
    public string AppDBPath;

    // 部件表：0车身 1武器 其余轮子
    private static readonly string[] PartTables = new string[] { "T_BodyPart", "T_WeaponPart", "T_WheelPart" };

    public void CreateDataBase()
    {
        // AppDBPath is read at each open, so a change to it takes effect on the next call.
        db = new DbAccess(AppDBPath);
    }

    /// <summary>
    /// Maps 0 to the body table, 1 to the weapon table, and every other value, negatives included,
    /// to the wheel table.
    /// </summary>
    private static string GetPartTable(int partType)
    {
        if (partType == 0)
        {
            return PartTables[0];
        }
        if (partType == 1)
        {
            return PartTables[1];
        }
        return PartTables[2];
    }

    /// <summary>
    /// 更换玩家装备的部件
    /// </summary>
    public void UpDataEquipPart(int partType, int id)
    {
        CreateDataBase();
        string column;
        if (partType == 0)
        {
            column = "BodyID";
        }
        else if (partType == 1)
        {
            column = "WeaponID";
        }
        else
        {
            column = "WheelID";
        }
        // Only the player row with ID 1 is written; SetPlayerInfo then reloads the globals while
        // the connection is still open.
        db.UpdateInto("T_Player", new string[] { column }, new string[] { id.ToString() }, "ID", "1");
        SetPlayerInfo();
        db.CloseSqlConnection();
    }

    public void DeletePart(int partType, int id)
    {
        CreateDataBase();
        // Deletes by the row's own ID column, not by its PartID.
        db.Delete(GetPartTable(partType), new string[] { "ID" }, new string[] { id.ToString() });
        db.CloseSqlConnection();
    }

    /// <summary>
    /// 新增部件并返回刚插入的记录，同时解锁图鉴
    /// </summary>
    public CarPartItem InsertPart(int partType, int partID, int rarity, int starNum, int num)
    {
        CreateDataBase();
        string table = GetPartTable(partType);
        db.InsertIntoSpecific(table,
            new string[] { "PartID", "Rarity", "StarNum", "PartNum", "PartType" },
            new string[] { partID.ToString(), rarity.ToString(), starNum.ToString(), num.ToString(), partType.ToString() });

        // sqlite_sequence holds the largest AUTOINCREMENT ID used per table, which the code takes
        // as the ID just inserted; the dictionary indexer throws if the table has no entry.
        Dictionary<string, int> sequences = new Dictionary<string, int>();
        SqliteDataReader reader = db.Select("sqlite_sequence");
        while (reader.Read())
        {
            sequences.Add(reader.GetString(reader.GetOrdinal("name")), reader.GetInt32(reader.GetOrdinal("seq")));
        }
        reader.Close();

        reader = db.Select(table, "ID", sequences[table].ToString());
        CarPartItem item = new CarPartItem();
        // If no row matches, the returned item keeps its default field values.
        if (reader.Read())
        {
            item.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            item.PartID = reader.GetInt32(reader.GetOrdinal("PartID"));
            item.Rarity = reader.GetInt32(reader.GetOrdinal("Rarity"));
            item.StarNum = reader.GetInt32(reader.GetOrdinal("StarNum"));
            item.Num = reader.GetInt32(reader.GetOrdinal("PartNum"));
            item.PartType = reader.GetInt32(reader.GetOrdinal("PartType"));
        }
        reader.Close();
        // Marks the part's handbook entry as unlocked; an entry that is already unlocked is simply
        // written again.
        db.UpdateInto("T_PartHandBook", new string[] { "UnLock" }, new string[] { "1" }, "PartID", partID.ToString());
        db.CloseSqlConnection();
        return item;
    }

    /// <summary>
    /// Overwrites the star count and quantity of one owned part, chosen by row ID in the table for
    /// partType.
    /// </summary>
    public void UpDataPart(int partType, int id, int starNum, int partNum)
    {
        CreateDataBase();
        db.UpdateInto(GetPartTable(partType), new string[] { "StarNum", "PartNum" }, new string[] { starNum.ToString(), partNum.ToString() }, "ID", id.ToString());
        db.CloseSqlConnection();
    }

    /// <summary>
    /// 读取部件图鉴
    /// </summary>
    public Dictionary<int, CarPartHandBook> LoadPartHandBook()
    {
        Dictionary<int, CarPartHandBook> handBooks = new Dictionary<int, CarPartHandBook>();
        CreateDataBase();
        SqliteDataReader reader = db.Select("T_PartHandBook");
        while (reader.Read())
        {
            // Rows with Rarity -1 are left out of the result.
            if (reader.GetInt32(reader.GetOrdinal("Rarity")) == -1)
            {
                continue;
            }
            CarPartHandBook handBook = new CarPartHandBook();
            // Only UnLock and PartID come from the database; name, rarity, star count and type
            // come from the handbook config for that PartID.
            handBook.UnLock = reader.GetInt32(reader.GetOrdinal("UnLock"));
            handBook.ID = reader.GetInt32(reader.GetOrdinal("PartID"));
            HandBook config = Singleton<GetHandBookConfig>.Instance.GetConfig(handBook.ID);
            handBook.Name = config.Name;
            handBook.Rarity = config.Rarity;
            handBook.StarNum = config.StarNum;
            handBook.PartType = config.PartType;
            // Dictionary.Add throws if two included rows share a PartID.
            handBooks.Add(handBook.ID, handBook);
        }
        reader.Close();
        db.CloseSqlConnection();
        return handBooks;
    }

    /// <summary>
    /// 读取三类部件列表，顺序为车身、武器、轮子
    /// </summary>
    public List<List<CarPartItem>> LoadPartInfos()
    {
        List<List<CarPartItem>> partInfos = new List<List<CarPartItem>>();
        CreateDataBase();
        // The outer list always has three entries, indexed like partType (body, weapon, wheel); a
        // table with no rows gives an empty inner list.
        for (int type = 0; type < 3; type++)
        {
            SqliteDataReader reader = db.Select(GetPartTable(type));
            List<CarPartItem> parts = new List<CarPartItem>();
            while (reader.Read())
            {
                CarPartItem item = new CarPartItem();
                item.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                item.PartID = reader.GetInt32(reader.GetOrdinal("PartID"));
                item.StarNum = reader.GetInt32(reader.GetOrdinal("StarNum"));
                item.Num = reader.GetInt32(reader.GetOrdinal("PartNum"));
                // Rarity here comes from the handbook config, while InsertPart reads the table's
                // own Rarity column.
                item.Rarity = Singleton<GetHandBookConfig>.Instance.GetConfig(item.PartID).Rarity;
                item.PartType = reader.GetInt32(reader.GetOrdinal("PartType"));
                parts.Add(item);
            }
            partInfos.Add(parts);
            reader.Close();
        }
        db.CloseSqlConnection();
        return partInfos;
    }

    /// <summary>
    /// 把玩家当前装备的部件写入全局数据
    /// </summary>
    private void SetPlayerInfo()
    {
        // Needs an already open connection. If the player row is missing, each ID falls back to 1.
        int bodyId = 1;
        int weaponId = 1;
        int wheelId = 1;
        SqliteDataReader reader = db.Select("T_Player", "ID", "1");
        if (reader.Read())
        {
            bodyId = reader.GetInt32(reader.GetOrdinal("BodyID"));
            weaponId = reader.GetInt32(reader.GetOrdinal("WeaponID"));
            wheelId = reader.GetInt32(reader.GetOrdinal("WheelID"));
        }
        reader.Close();

        CarPartModel model;
        // Each global config is replaced only when its part row is found; otherwise the previous
        // value stays.
        if (ReadPartModel("T_BodyPart", bodyId, out model))
        {
            Singleton<GlobaldataManager>.Instance.PlayerBodyConfig = model;
        }
        if (ReadPartModel("T_WeaponPart", weaponId, out model))
        {
            Singleton<GlobaldataManager>.Instance.PlayerWeaponConfig = model;
        }
        if (ReadPartModel("T_WheelPart", wheelId, out model))
        {
            Singleton<GlobaldataManager>.Instance.PlayerWheelConfig = model;
        }
    }

    /// <summary>
    /// Reads one part row by row ID into model and reports whether it was found. The model is reset
    /// to default first, so a miss never carries values over from an earlier call.
    /// </summary>
    private bool ReadPartModel(string table, int id, out CarPartModel model)
    {
        model = default(CarPartModel);
        SqliteDataReader reader = db.Select(table, "ID", id.ToString());
        bool found = reader.Read();
        if (found)
        {
            model.ID = reader.GetInt32(reader.GetOrdinal("ID"));
            model.PartID = reader.GetInt32(reader.GetOrdinal("PartID"));
            model.Rarity = Singleton<GetHandBookConfig>.Instance.GetConfig(model.PartID).Rarity;
            model.StarNum = reader.GetInt32(reader.GetOrdinal("StarNum"));
            model.PartType = reader.GetInt32(reader.GetOrdinal("PartType"));
        }
        reader.Close();
        return found;
    }

    /// <summary>
    /// Standalone way to refresh the equipped-part globals, needed because SetPlayerInfo itself
    /// neither opens nor closes the connection.
    /// </summary>
    public void LoadPlayerEquipment()
    {
        CreateDataBase();
        SetPlayerInfo();
        db.CloseSqlConnection();
    }
}
