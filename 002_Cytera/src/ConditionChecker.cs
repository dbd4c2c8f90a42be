/*
 * Decides whether content guarded by a list of condition units is available, and how many seconds
 * remain until its time window opens or closes. Each unit pairs a condition group with an expected
 * result. A group is the AND of its tests, and every unit must match its expected result for
 * TestConditions to pass. EvaluateCondition runs each test by name against the data source, game
 * managers, the platform service and a stored current date taken from server time. The first
 * unit's group also supplies the lock type and the lock text.
 */
using System;
using System.Collections.Generic;
using Cytera.Core;
using Cytera.Valrevex.Common;
using Cytera.Mobile.MiniJSON;

public class ConditionChecker
{
    /// <summary>
    /// IsAvailable (when checkLockType is set) and LockText read index 0, so the list must not be
    /// empty for those calls.
    /// </summary>
    protected List<ConditionUnitPrototype> _conditionUnits;
    
    /// <summary>
    /// The moment the date and time tests compare against; TestConditions refreshes it from server
    /// time when resetDate is true.
    /// </summary>
    protected DateTime _currentDate;
    
    protected IConditionDataSource _dataSource;

    public ConditionChecker(List<ConditionUnitPrototype> conditionUnits, IConditionDataSource dataSource)
    {
        _conditionUnits = conditionUnits;
        _dataSource = dataSource;
        _currentDate = GetNow();
    }
    
    /// <summary>
    /// Lets a caller pin the evaluation moment; it holds only while later calls pass resetDate
    /// false.
    /// </summary>
    public ConditionChecker(List<ConditionUnitPrototype> conditionUnits, IConditionDataSource dataSource, DateTime currentDate)
    {
        _conditionUnits = conditionUnits;
        _dataSource = dataSource;
        _currentDate = currentDate;
    }
    
    public bool IsAvailable(bool checkLockType=true, bool resetDate=true, bool includingFuture=false)
    {
        // A first group with LockType.Show counts as available without any test being evaluated.
        if (checkLockType && _conditionUnits[0].conditionGroup.lockType==LockType.Show)
        {
            return true;
        }
        return TestConditions(resetDate, includingFuture);
    }
    
    public bool IsLocked(bool resetDate=true)
    {
        // Passes checkLockType false so a Show lock type cannot mask the tests: the content is
        // locked exactly when the tests fail.
        return !IsAvailable(false, resetDate);
    }
    
    public string LockText()
    {
        // The lock text key comes from the first unit's group and is resolved through TextManager.
        return GameManager.TextManager.GetText(_conditionUnits[0].conditionGroup.lockText, true);
    }
    
    public bool TestConditions(bool resetDate=true, bool testFuture=false)
    {
        // With resetDate false, the date from the constructor or from an earlier call is kept.
        if (resetDate)
        {
            _currentDate = GetNow();
        }
        
        // An empty unit list passes.
        for(int unit=0; unit<_conditionUnits.Count; unit++)
        {
            ConditionGroupPrototype conditionGroup = _conditionUnits[unit].conditionGroup;
            bool expectedResult = _conditionUnits[unit].expectedResult;
            
            bool result = true;
            
            // Conditions are ANDed and evaluation stops at the first failure; a group with no
            // conditions yields true.
            foreach (ConditionPrototype condition in conditionGroup.conditions)
            {
                if (!EvaluateCondition(condition, testFuture))
                {
                    result = false;
                    break;
                }
            }
            
            // An expected result of false inverts the group. For example, a group {minLevel 10}
            // with the player at level 5 yields false, which matches the expected false, so the
            // unit passes. Any mismatch ends the whole check with false.
            if (result != expectedResult)
            {
                return false;
            }
        }
        return true;
    }
    
    private bool EvaluateCondition(ConditionPrototype condition, bool includingFuture=false)
    {
        bool result = true;
        
        // The test name picks the check, and the attribute's type depends on it: a number, a date
        // or time, a list, or a bool.
        switch (condition.test)
        {
            case "ageGate":
                result = !GameManager.AgeGateManager.IsKid();
                break;            
            case "useLimit":
                // Strictly less than: an attribute of 3 passes for 0, 1 or 2 uses.
                result = (_dataSource.GetNumberOfUses() < Convert.ToInt32(condition.attribute));
                break;
            case "minLevel":
                // minLevel and maxLevel both include the bound.
                result = (_dataSource.GetLevel() >= Convert.ToInt32(condition.attribute));
                break;
            case "maxLevel":
                result = (_dataSource.GetLevel() <= Convert.ToInt32(condition.attribute));
                break;
            case "startDate":
                // The current DateTime is compared with the attribute's DateTime minus one day, so
                // the test passes from one day before the start value onward; includingFuture
                // makes it pass regardless.
                result = includingFuture || GetDate(_currentDate).CompareTo(GetDate(condition.attribute).AddDays(-1)) >= 0;
                break;
            case "endDate":
                // Passes while the attribute's DateTime is no earlier than now minus one day, that
                // is, until one day after the end value.
                result = GetDate(condition.attribute).CompareTo(GetDate(_currentDate.AddDays(-1))) >= 0;
                break;
            case "startTime":
                // Both sides are seconds since midnight, compared inclusively with no wrap past
                // midnight; for example, 18:30:00 becomes 66600.
                result = includingFuture || GetTime(_currentDate) >= GetTime(condition.attribute);
                break;
            case "endTime":
                result = GetTime(_currentDate) <= GetTime(condition.attribute);
                break;
            case "dayOfWeek":
                result = false;
                // The attribute must be a list of strings that exactly match DayOfWeek names,
                // since this Enum.Parse overload is case-sensitive. An unknown name throws
                // ArgumentException, and a non-string element throws InvalidCastException in the
                // foreach.
                List<object> days = condition.attribute as List<object>;
                foreach (string day in days)
                {
                    DayOfWeek dayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day);
                    if (dayOfWeek == GetDate(_currentDate).DayOfWeek)
                    {
                        result = true;
                        break;
                    }
                }
                break;
            case "platform":
                List<object> platforms = condition.attribute as List<object>;
                // List<object>.Contains uses string value equality, so the test passes only when
                // the list holds exactly "android".
                result = platforms.Contains("android");
                break;
            case "worldVersionLT":
            case "worldVersionGTE":
                // Both sides go through GetVersion, where null or "_none_" becomes 0.
                int worldVersion = GetVersion(NetworkUtils.Instance.WorldVersion);
                int conditionVersion = GetVersion(condition.attribute as string);
                if (condition.test == "worldVersionLT")
                {
                    result = worldVersion < conditionVersion;
                }
                else
                {
                    result = worldVersion >= conditionVersion;
                }
                break;
            case "clientVersionLT":
            case "clientVersionGTE":
                // Uses the same integer encoding as the world version check, applied to the
                // platform's client version string.
                int clientVersion = GetVersion(ServiceLocator.GetService<IPlatformService>(true).GetVersion());
                int conditionClientVersion = GetVersion(condition.attribute as string);
                if (condition.test == "clientVersionLT")
                {
                    result = clientVersion < conditionClientVersion;
                }
                else
                {
                    result = clientVersion >= conditionClientVersion;                    
                }
                break;
            case "tapjoyAllowed":
                result = StoreHelper.AllowTapjoy();
                break;   
            case "everPurchased":
                result = false;
                List<object> itemIds = condition.attribute as List<object>;
                foreach (string itemId in itemIds)
                {
                    // Passes as soon as any listed item has a purchase count above zero in either
                    // the IAP manager or the store manager.
                    if (GameManager.Player.IAPManager().PurchaseCount(itemId) > 0 ||
                        GameManager.Player.StoreManager().PurchaseCount(itemId) > 0)
                    {
                        result = true;
                        break;
                    }
                }
                break;
            case "payer":
                // The attribute must be a boxed bool, since a direct cast of any other type
                // throws.
                result = NetworkUtils.Instance.everSpentMoney == (bool)condition.attribute;
                break;
            case "country":
                string countryISOCode = ServiceLocator.GetService<IPlatformService>(true).GetRegion();
                List<object> countryISOCodes = condition.attribute as List<object>;
                // The region string must equal one of the listed codes exactly.
                result = countryISOCodes.Contains(countryISOCode);
                break;
            default:
                // An unknown test name is logged and fails, which makes its whole group false.
                GameLog.LogAlways("[ConditionChecker] Unknown condition " + condition.test);
                result = false;
                break;
        }
        return result;
    }

    public static string[] validConditions = new string[] {"startDate", "endDate", "startTime", "endTime", "dayOfWeek", 
        "minLevel", "maxLevel", "useLimit", "platform", "worldVersionLT", "worldVersionGTE", "clientVersionLT", "clientVersionGTE",
        "payer", "nonpayer", "country", "ageGate", "tapjoyAllowed", "everPurchased"};
    
    /// <summary>
    /// Returns the seconds from now until the end of the first unit whose group has an endDate or
    /// endTime test, or -1 when no unit has one. The date defaults to today's start in server time
    /// and the time to a fixed default; if a group repeats a test, the last one wins. Example with
    /// only endTime "18:00" at 10:00: midnight minus now is about -36000, plus 64800 gives 28800.
    /// </summary>
    public long GetSecondsUntilEndRemaining()
    {
        for (int objectiveIndex = 0; objectiveIndex < _conditionUnits.Count; ++objectiveIndex)
        {
            ConditionGroupPrototype objectiveCondition = _conditionUnits[objectiveIndex].conditionGroup;
            DateTime conditionDate = GetNow();
            // Strips hour, minute and second to reach the start of the day; milliseconds are left
            // in place.
            conditionDate = conditionDate.AddHours(-conditionDate.Hour);
            conditionDate = conditionDate.AddMinutes(-conditionDate.Minute);
            conditionDate = conditionDate.AddSeconds(-conditionDate.Second);
            long conditionTime = 86400 + 3600 + 59;
            bool isObjective = false;

            for (int conditionIndex = 0; conditionIndex < objectiveCondition.conditions.Count; ++conditionIndex)
            {
                if (objectiveCondition.conditions[conditionIndex].test == "endDate")
                {
                    conditionDate = GetDate(objectiveCondition.conditions[conditionIndex].attribute);
                    isObjective = true;
                }
                else if (objectiveCondition.conditions[conditionIndex].test == "endTime")
                {
                    conditionTime = GetTime(objectiveCondition.conditions[conditionIndex].attribute);
                    isObjective = true;
                }
            }

            if (isObjective)
            {
                // Convert.ToInt64 rounds the double to the nearest second. The result is negative
                // once the end has passed.
                long endRemaining = Convert.ToInt64(conditionDate.Subtract(GetNow()).TotalSeconds);

                return endRemaining + conditionTime;
            }
        }

        return -1L;
    }

    /// <summary>
    /// Mirrors the end calculation for startDate and startTime, except that the time defaults to 0,
    /// so a startDate alone counts down to that date's DateTime.
    /// </summary>
    public long GetSecondsUntilStartRemaining()
    {
        for (int objectiveIndex = 0; objectiveIndex < _conditionUnits.Count; ++objectiveIndex)
        {
            ConditionGroupPrototype objectiveCondition = _conditionUnits[objectiveIndex].conditionGroup;
            DateTime conditionDate = GetNow();
            conditionDate = conditionDate.AddHours(-conditionDate.Hour);
            conditionDate = conditionDate.AddMinutes(-conditionDate.Minute);
            conditionDate = conditionDate.AddSeconds(-conditionDate.Second);
            long conditionTime = 0L;
            bool isObjective = false;

            for (int conditionIndex = 0; conditionIndex < objectiveCondition.conditions.Count; ++conditionIndex)
            {
                if (objectiveCondition.conditions[conditionIndex].test == "startDate")
                {
                    conditionDate = GetDate(objectiveCondition.conditions[conditionIndex].attribute);
                    isObjective = true;
                }
                else if (objectiveCondition.conditions[conditionIndex].test == "startTime")
                {
                    conditionTime = GetTime(objectiveCondition.conditions[conditionIndex].attribute);
                    isObjective = true;
                }
            }

            if (isObjective)
            {
                long startRemaining = Convert.ToInt64(conditionDate.Subtract(GetNow()).TotalSeconds);

                return startRemaining + conditionTime;
            }
        }

        return -1L;
    }

    private DateTime GetNow()
    {
        // ServerTime is read as milliseconds since the Unix epoch; the resulting DateTime has Kind
        // Unspecified.
        DateTime getNowTime = new DateTime(1970, 1, 1, 0, 0, 0).AddMilliseconds(NetworkUtils.Instance.ServerTime);
        return getNowTime;
    }
    
    /// <summary>
    /// DateTime values pass through unchanged. Anything else goes through Convert.ToDateTime, which
    /// parses strings with the current culture and throws FormatException when it cannot parse
    /// them.
    /// </summary>
    private DateTime GetDate(object obj)
    {
        if (obj is DateTime)
        {
            return (DateTime)obj;
        }
        
        return Convert.ToDateTime(obj);
    }

    static Dictionary<string, int> lv;
    
    private int GetTime(object obj)
    {
        // int and long values are taken as seconds already. Anything else is parsed as a DateTime,
        // and only its time of day is used.
        if (obj is int || obj is long)
        {
            return Convert.ToInt32(obj);
        }
        
        DateTime dateTime = GetDate(obj);
        int time = dateTime.Hour*60*60 + dateTime.Minute*60 + dateTime.Second;
        return time;
    }
    
    private int GetVersion(string version)
    {
        if (version==null || version=="_none_")
        {
            return 0;
        }
        
        // "1.2.3" becomes 10203. A two-part string has Build -1, so "1.2" becomes 10199, and a
        // malformed string makes the Version constructor throw.
        Version ver=new Version(version);
        return ver.Major * 10000 + ver.Minor * 100 + ver.Build;
    }
}
