using UnityEngine;

[System.Serializable]
public class UnlockDefenition {

    public Unlocks type;

    public Texture2D image;

    public int price;

    public bool unlocked;

    public bool isActive;
}

[System.Serializable]
public class ConsumableDefenition {

    public Consumables type;

    public Texture2D image;

    public int amount;

    public int price;

    public int maxAmount = 10;
}

/// <summary>
/// Owns the unlockable cosmetics and the consumables, saved in PlayerPrefs: "Unlock"+type and
/// "Active"+type for unlocks, the type's name (e.g. "Keys", "Lives") for consumable amounts.
/// consumables holds one entry per Consumables value in the enum's order, so the value is the index.
/// </summary>
[System.Serializable]
public class UnlockManager : MonoBehaviour {

    public UnlockDefenition[] unlocks;

    public ConsumableDefenition[] consumables;

    static public UnlockManager info;

    /// <summary>
    /// Any later copy destroys itself, so `info` always points to the first instance, which
    /// persists across scene loads.
    /// </summary>
    public virtual void Awake() {
        DontDestroyOnLoad(gameObject);
        if (info == null) {
            info = this;
            Load();
        } else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Levels write keys and lives straight to PlayerPrefs (Progress, GameManager.UseLive), so the
    /// amounts are read again after every load.
    /// </summary>
    public virtual void OnLevelWasLoaded() {
        Load();
    }

    /// <summary>
    /// Saved values win; the inspector values are only the defaults when nothing is saved.
    /// </summary>
    public virtual void Load() {
        foreach (UnlockDefenition u in unlocks) {
            u.unlocked = PlayerPrefs.GetInt("Unlock" + u.type, u.unlocked ? 1 : 0) == 1;
            u.isActive = PlayerPrefs.GetInt("Active" + u.type, u.isActive ? 1 : 0) == 1;
        }
        foreach (ConsumableDefenition c in consumables) {
            c.amount = PlayerPrefs.GetInt(string.Empty + c.type, c.amount);
        }
    }

    public virtual int GetUnlockIndex(Unlocks type) {
        for (int i = 0; i < unlocks.Length; i++) {
            if (unlocks[i].type == type) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Locking an item also deactivates it.
    /// </summary>
    public virtual void SetUnlock(int index, bool unlocked) {
        unlocks[index].unlocked = unlocked;
        if (!unlocked) {
            unlocks[index].isActive = false;
        }
        SaveUnlock(unlocks[index]);
        PlayerPrefs.Save();
    }

    public virtual void SetActiveUnlock(int index, bool active) {
        unlocks[index].isActive = active;
        SaveUnlock(unlocks[index]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds delta (negative to spend) to the amount; nothing keeps it within 0..maxAmount.
    /// </summary>
    public virtual void SetConsumables(int index, int delta) {
        consumables[index].amount += delta;
        PlayerPrefs.SetInt(string.Empty + consumables[index].type, consumables[index].amount);
        PlayerPrefs.Save();
    }

    public virtual void ResetAll() {
        foreach (UnlockDefenition u in unlocks) {
            u.unlocked = false;
            u.isActive = false;
            SaveUnlock(u);
        }
        foreach (ConsumableDefenition c in consumables) {
            c.amount = 0;
            PlayerPrefs.SetInt(string.Empty + c.type, 0);
        }
        PlayerPrefs.Save();
    }

    void SaveUnlock(UnlockDefenition u) {
        PlayerPrefs.SetInt("Unlock" + u.type, u.unlocked ? 1 : 0);
        PlayerPrefs.SetInt("Active" + u.type, u.isActive ? 1 : 0);
    }
}
