/*
 * Turns the stored world JSON into typed prototype tables in one pass, ProcessData, which must run
 * before any prototype getter. Until then every table field is null, so the getters that hand out
 * a table return null and a lookup of a non-null id fails on the null table. ProcessData parses
 * the JSON with MiniJSON and takes the props and the experiment variant's overrides. It then hands
 * each section to ById or ReadList, and both go through ReadValue, a reflective converter that
 * recurses into nested lists, arrays, dictionaries and prototypes. Prop reads check the experiment
 * overrides before the world props, and most id lookups share Find, while leagues are searched
 * linearly in a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Cytera.Core;

/// <summary>
/// Builds the world's prototypes from the world JSON that the persistence service's GetWorld left in
/// PlayerPrefs under GameConstants.PREFS_WORLD_JSON. Each prototype is filled field by field from the
/// JSON object of the same keys; sections listing objects with an "id" are looked up by that id.
/// The getters throw when bombOnFailure is set and the id is unknown, and return null (props: 0)
/// otherwise.
/// </summary>
public class DataManager
{
    /// <summary>
    /// Starts empty, so prop reads before ProcessData return null or 0 rather than failing;
    /// ProcessData replaces it with the world's "props" object, or with a new empty one if that key
    /// is missing or not an object.
    /// </summary>
    private Dictionary<string, object> _props = new Dictionary<string, object>();
    /// <summary>
    /// Consulted before _props by HasProp and GetPropValue; when a variant matches it holds the
    /// variant's dictionary from the parsed world itself, not a copy.
    /// </summary>
    private Dictionary<string, object> _experimentProps = new Dictionary<string, object>();
    /// <summary>
    /// Raw MiniJSON value of the world's "localNotification" key, handed out unconverted; null when
    /// the key is absent.
    /// </summary>
    private object _localNotificationNode;

    private Dictionary<string, CardPrototype> _cards;
    private Dictionary<string, CardBasePrototype> _cardBases;
    private Dictionary<string, CardClassPrototype> _classes;
    private Dictionary<string, CardTierPrototype> _tiers;
    private Dictionary<string, PowerPrototype> _powers;
    private Dictionary<string, PartPrototype> _parts;
    private Dictionary<string, RecipePrototype> _recipes;
    private Dictionary<string, SquadPrototype> _squads;
    private Dictionary<string, SquadPoolPrototype> _squadPools;
    private Dictionary<string, LevelPoolPrototype> _levelPools;
    /// <summary>
    /// Keyed by each prototype's level number instead of a string id.
    /// </summary>
    private Dictionary<int, LevelPrototype> _levels;
    /// <summary>
    /// Leagues, store items, purchases and message lists keep the world's order; of these only
    /// leagues can be looked up, through a linear search.
    /// </summary>
    private List<LeaguePrototype> _leagues;
    private List<MissionLocationPrototype> _missionLocations;
    /// <summary>
    /// Filled from the operations nested inside the mission locations, not from a world section of
    /// its own.
    /// </summary>
    private Dictionary<string, MissionOperationPrototype> _missionOperations;
    private List<StoreItemPrototype> _storeItems;
    private Dictionary<string, PackPrototype> _packs;
    private Dictionary<string, RewardPrototype> _rewards;
    private Dictionary<string, RollPrototype> _rolls;
    private List<InAppPurchasePrototype> _inAppPurchaseItems;
    private List<MOTDPrototype> _motdItems;
    private List<NewsPrototype> _newsItems;
    private List<HudMessagePrototype> _hudMessages;

    /// <summary>
    /// Rebuilds everything from the stored world JSON. Without one, or with one that does not
    /// parse, an unrecoverable error is raised and false is returned.
    /// </summary>
    public bool ProcessData()
    {
        // The as cast leaves world null for anything whose root is not a JSON object, which is the
        // failure case handled below.
        Dictionary<string, object> world = Utils.MiniJSON.Json.Deserialize(PlayerPrefs.GetString(GameConstants.PREFS_WORLD_JSON, string.Empty)) as Dictionary<string, object>;
        if (world == null)
        {
            // The error is queued rather than raised at once, and every table keeps its previous
            // value, which is null on a first run.
            GameManager.EventManager.QueueEvent(new UnrecoverableErrorEvent("No world data", "Missing world data in DataManager.ProcessData()"));
            return false;
        }

        _props = Section<Dictionary<string, object>>(world, "props") ?? new Dictionary<string, object>();
        _localNotificationNode = world.ContainsKey("localNotification") ? world["localNotification"] : null;

        // Props overridden for the experiment variant the player was placed in.
        _experimentProps = new Dictionary<string, object>();
        Dictionary<string, object> experiments = Section<Dictionary<string, object>>(world, "experiments");
        // A null variant, or one absent from "experiments", leaves the overrides empty; overrides
        // from an earlier run were already dropped by the new dictionary above.
        string variant = NetworkUtils.Instance.ExperimentVariant;
        if (experiments != null && variant != null && experiments.ContainsKey(variant))
        {
            // The cast throws InvalidCastException when the variant's value is not a JSON object.
            _experimentProps = (Dictionary<string, object>)experiments[variant];
        }

        // Each section is read independently; a missing or non-list section gives an empty table
        // rather than an error.
        _cardBases = ById<CardBasePrototype>(world, "cardBases", p => p.id);
        _classes = ById<CardClassPrototype>(world, "cardClasses", p => p.id);
        _tiers = ById<CardTierPrototype>(world, "cardTiers", p => p.id);
        _powers = ById<PowerPrototype>(world, "powers", p => p.id);
        _cards = ById<CardPrototype>(world, "cards", p => p.id);
        _parts = ById<PartPrototype>(world, "parts", p => p.id);
        _recipes = ById<RecipePrototype>(world, "recipes", p => p.id);
        _squads = ById<SquadPrototype>(world, "squads", p => p.id);
        _squadPools = ById<SquadPoolPrototype>(world, "squadPools", p => p.id);
        _levelPools = ById<LevelPoolPrototype>(world, "levelPools", p => p.id);
        _levels = ById<int, LevelPrototype>(world, "levels", p => p.level);
        _leagues = ReadList<LeaguePrototype>(world, "leagues");
        _storeItems = ReadList<StoreItemPrototype>(world, "storeItems");
        _packs = ById<PackPrototype>(world, "packs", p => p.id);
        _rewards = ById<RewardPrototype>(world, "rewards", p => p.id);
        _rolls = ById<RollPrototype>(world, "rolls", p => p.id);
        _inAppPurchaseItems = ReadList<InAppPurchasePrototype>(world, "inAppPurchases");
        _motdItems = ReadList<MOTDPrototype>(world, "motds");
        _newsItems = ReadList<NewsPrototype>(world, "news");
        _hudMessages = ReadList<HudMessagePrototype>(world, "hudMessages");

        // Locations hold their chapters and chapters their operations; each chapter is told its
        // location, and the operations are also kept by id.
        _missionLocations = ReadList<MissionLocationPrototype>(world, "missionLocations");
        _missionOperations = new Dictionary<string, MissionOperationPrototype>();
        // Operation ids form one table across all chapters, so a repeated id in another chapter
        // replaces the earlier table entry, though both stay in their chapters.
        foreach (MissionLocationPrototype location in _missionLocations)
        {
            foreach (MissionChapterPrototype chapter in location.chapters)
            {
                // Overwrites any locationId read from the chapter's own JSON with the location it
                // is nested in.
                chapter.locationId = location.id;
                foreach (MissionOperationPrototype operation in chapter.operations)
                {
                    _missionOperations[operation.id] = operation;
                }
            }
        }

        // _cards cannot be null here, since ById always returns a dictionary.
        GameLog.Log("[DataManager] World data processed: " + _cards.Count + " cards, " + _missionOperations.Count + " missions", "SYSTEM");
        return true;
    }

    /// <summary>
    /// Drops the experiment overrides, so the props read as the world defines them.
    /// </summary>
    public void ClearExperiments()
    {
        // Empties the dictionary this manager holds; a later ProcessData reads the variant's
        // overrides again.
        _experimentProps.Clear();
    }

    // Props

    public bool HasProp(string key)
    {
        // True when either source has the key, even if its stored value is null, in which case the
        // getters still return null or 0.
        return _experimentProps.ContainsKey(key) || _props.ContainsKey(key);
    }

    public string GetProp(string key, bool bombOnFailure = false)
    {
        object value = GetPropValue(key, bombOnFailure);
        // Numeric props such as MiniJSON's long 5 or double 1.5 become "5" and "1.5" under the
        // invariant culture, whatever the device locale.
        return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public int GetPropAsInt(string key, bool bombOnFailure = false)
    {
        object value = GetPropValue(key, bombOnFailure);
        // Convert.ToInt32 rounds a double to the nearest even integer, so 2.5 gives 2 and 3.5
        // gives 4; a value outside the int range throws OverflowException, and a numeric string is
        // parsed.
        return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public long GetPropAsLong(string key, bool bombOnFailure = false)
    {
        object value = GetPropValue(key, bombOnFailure);
        return value == null ? 0L : Convert.ToInt64(value, CultureInfo.InvariantCulture);
    }

    public float GetPropAsFloat(string key, bool bombOnFailure = false)
    {
        object value = GetPropValue(key, bombOnFailure);
        // MiniJSON numbers arrive as long or double, and both narrow to float, so large longs or
        // precise doubles lose digits.
        return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public CurrencyType GetPropAsCurrency(string key, bool bombOnFailure = false)
    {
        string value = GetProp(key, bombOnFailure);
        // A missing prop defaults to SoftMoney; a present one must name an enum member, or
        // Enum.Parse throws.
        return value == null ? CurrencyType.SoftMoney : (CurrencyType)Enum.Parse(typeof(CurrencyType), value);
    }

    private object GetPropValue(string key, bool bombOnFailure)
    {
        // An override wins even when the world has no such prop, and a null override is returned
        // as is, without the bombOnFailure check.
        if (_experimentProps.ContainsKey(key))
        {
            return _experimentProps[key];
        }
        return Find(_props, key, bombOnFailure, "prop");
    }

    public object GetLocalNotificationNode()
    {
        return _localNotificationNode;
    }

    // Cards

    public CardPrototype GetCard(string id, bool bombOnFailure = false)
    {
        return Find(_cards, id, bombOnFailure, "card");
    }

    public Dictionary<string, CardPrototype> GetCards()
    {
        return _cards;
    }

    public CardBasePrototype GetCardBase(string id, bool bombOnFailure = false)
    {
        return Find(_cardBases, id, bombOnFailure, "card base");
    }

    public CardClassPrototype GetClass(string id, bool bombOnFailure = false)
    {
        return Find(_classes, id, bombOnFailure, "card class");
    }

    public CardTierPrototype GetTier(string id, bool bombOnFailure = false)
    {
        return Find(_tiers, id, bombOnFailure, "tier");
    }

    public PowerPrototype GetPower(string id, bool bombOnFailure = false)
    {
        return Find(_powers, id, bombOnFailure, "power");
    }

    public Dictionary<string, PowerPrototype> GetPowers()
    {
        return _powers;
    }

    public PartPrototype GetPart(string id, bool bombOnFailure = false)
    {
        return Find(_parts, id, bombOnFailure, "part");
    }

    public Dictionary<string, PartPrototype> GetParts()
    {
        return _parts;
    }

    public RecipePrototype GetRecipe(string id, bool bombOnFailure = false)
    {
        return Find(_recipes, id, bombOnFailure, "recipe");
    }

    // Battles and missions

    public SquadPrototype GetSquad(string id, bool bombOnFailure = false)
    {
        return Find(_squads, id, bombOnFailure, "squad");
    }

    public SquadPoolPrototype GetSquadPool(string id, bool bombOnFailure = false)
    {
        return Find(_squadPools, id, bombOnFailure, "squad pool");
    }

    public LevelPoolPrototype GetLevelPool(string id, bool bombOnFailure = false)
    {
        return Find(_levelPools, id, bombOnFailure, "level pool");
    }

    public Dictionary<string, LevelPoolPrototype> GetLevelPools()
    {
        return _levelPools;
    }

    /// <summary>
    /// The player's level ladder keyed by level, in the order the world lists it.
    /// </summary>
    public Dictionary<int, LevelPrototype> GetLevels()
    {
        return _levels;
    }

    public List<MissionLocationPrototype> GetMissionLocations()
    {
        return _missionLocations;
    }

    public MissionOperationPrototype GetMissionOperation(string id, bool bombOnFailure = false)
    {
        return Find(_missionOperations, id, bombOnFailure, "mission operation");
    }

    // PVP

    public LeaguePrototype GetLeague(string id, bool bombOnFailure = false)
    {
        // Unlike Find, a null id is not rejected and matches a league whose id is null; with
        // repeated ids the first league in the list wins.
        LeaguePrototype league = _leagues.Find(obj => obj.id == id);
        if (league == null && bombOnFailure)
        {
            throw new ApplicationException("[DataManager] Unknown league: " + id);
        }
        return league;
    }

    public List<LeaguePrototype> GetLeagues()
    {
        return _leagues;
    }

    // Store and rewards

    public List<StoreItemPrototype> GetStoreItems()
    {
        return _storeItems;
    }

    public PackPrototype GetPack(string id, bool bombOnFailure = false)
    {
        return Find(_packs, id, bombOnFailure, "pack");
    }

    public RewardPrototype GetReward(string id, bool bombOnFailure = false)
    {
        return Find(_rewards, id, bombOnFailure, "reward");
    }

    public RollPrototype GetRoll(string id, bool bombOnFailure = false)
    {
        return Find(_rolls, id, bombOnFailure, "roll");
    }

    public List<InAppPurchasePrototype> GetInAppPurchaseItems()
    {
        return _inAppPurchaseItems;
    }

    // Messages

    public List<MOTDPrototype> GetMOTDItems()
    {
        return _motdItems;
    }

    public List<NewsPrototype> GetNewsItems()
    {
        return _newsItems;
    }

    public List<HudMessagePrototype> GetHudMessages()
    {
        return _hudMessages;
    }

    // Reading

    private static TValue Find<TKey, TValue>(Dictionary<TKey, TValue> table, TKey key, bool bombOnFailure, string what)
    {
        TValue value;
        // The null check comes first because Dictionary.TryGetValue throws ArgumentNullException
        // on a null key; with bombOnFailure a null id therefore throws ApplicationException with
        // an empty id in the message.
        if (key != null && table.TryGetValue(key, out value))
        {
            return value;
        }
        if (bombOnFailure)
        {
            throw new ApplicationException("[DataManager] Unknown " + what + ": " + key);
        }
        // For props this is a null object, which the prop getters turn into null, 0 or SoftMoney.
        return default(TValue);
    }

    private static T Section<T>(Dictionary<string, object> world, string key) where T : class
    {
        // A key whose value has another JSON type also gives null, the same as a missing key.
        return world.ContainsKey(key) ? world[key] as T : null;
    }

    private static List<T> ReadList<T>(Dictionary<string, object> world, string key)
    {
        // The empty list makes every missing section a valid, empty result rather than a failure.
        List<object> nodes = Section<List<object>>(world, key) ?? new List<object>();
        return (List<T>)ReadValue(typeof(List<T>), nodes);
    }

    private static Dictionary<string, T> ById<T>(Dictionary<string, object> world, string key, Func<T, string> id)
    {
        return ById<string, T>(world, key, id);
    }

    private static Dictionary<TKey, T> ById<TKey, T>(Dictionary<string, object> world, string key, Func<T, TKey> id)
    {
        Dictionary<TKey, T> table = new Dictionary<TKey, T>();
        foreach (T proto in ReadList<T>(world, key))
        {
            // Indexer assignment, so a later prototype with the same id silently replaces the
            // earlier one; a null string id throws ArgumentNullException.
            table[id(proto)] = proto;
        }
        return table;
    }

    /// <summary>
    /// Converts a MiniJSON value (dictionary, list, long, double, string, bool or null) to the field
    /// type: numbers, enums by name, lists, arrays and string-keyed dictionaries of them, and
    /// prototypes, whose public fields are filled from the object's keys of the same names; an
    /// object field keeps the raw value.
    /// </summary>
    private static object ReadValue(Type type, object value)
    {
        // A JSON null leaves the field null, and an object-typed field keeps the raw MiniJSON
        // value, such as a nested dictionary, unconverted.
        if (value == null || type == typeof(object))
        {
            return value;
        }
        if (type.IsEnum)
        {
            // Enums must be given by name as JSON strings; a JSON number fails the string cast.
            return Enum.Parse(type, (string)value);
        }
        if (type.IsPrimitive || type == typeof(string))
        {
            // Narrows MiniJSON's long and double to the field type, e.g. long 3 into an int field
            // or double 0.5 into a float; a value out of the target's range throws
            // OverflowException.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        if (type.IsArray)
        {
            // Arrays are squad slots, so they keep at least a squad's length.
            List<object> items = (List<object>)value;
            // The length is the larger of the JSON list's length and MAX_SQUAD_SIZE; slots past
            // the JSON items stay at the element type's default, which is null for reference
            // elements.
            Array array = Array.CreateInstance(type.GetElementType(), Math.Max(items.Count, BattleConstants.MAX_SQUAD_SIZE));
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(ReadValue(type.GetElementType(), items[i]), i);
            }
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            // Creates an empty list of the field's type and converts each element to the list's
            // element type.
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in (List<object>)value)
            {
                list.Add(ReadValue(type.GetGenericArguments()[0], item));
            }
            return list;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            // Keys are taken as strings, as JSON object keys are; each value is converted to the
            // second generic argument.
            IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)value)
            {
                dictionary[pair.Key] = ReadValue(type.GetGenericArguments()[1], pair.Value);
            }
            return dictionary;
        }

        // Every other type is treated as a prototype, so the JSON value must be an object or this
        // cast throws.
        Dictionary<string, object> node = (Dictionary<string, object>)value;
        object proto;
        if (type == typeof(ReadableChangePrototype))
        {
            // The change type decides whether the add-item fields exist.
            ReadableChangeType changeType = (ReadableChangeType)Enum.Parse(typeof(ReadableChangeType), (string)node["type"]);
            // proto.GetType() below is then the concrete change class, so its own public fields
            // are filled, not only those of ReadableChangePrototype.
            proto = ReadableChangePrototype.GetReadableChange(changeType, 0, new List<string>(), null);
        }
        else
        {
            // Requires a public parameterless constructor on the prototype type.
            proto = Activator.CreateInstance(type);
        }
        // Only public instance fields are set; properties and private fields keep what the
        // constructor gave them, and JSON keys with no matching field are ignored.
        foreach (FieldInfo field in proto.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (node.ContainsKey(field.Name))
            {
                // Field names must match the JSON keys exactly, including case; the value is
                // converted recursively to the field's type.
                field.SetValue(proto, ReadValue(field.FieldType, node[field.Name]));
            }
        }
        return proto;
    }
}
