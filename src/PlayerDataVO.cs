/*
 * Holds the player's save in six groups, each a BaseVO subclass whose public fields are written to
 * and read from XML by reflection, plus a set of game-flow marks. ConvertToXMLStr builds a
 * PlayerData root with one element per group, named by its class, then a comma-joined flows
 * element. LoadFromString reads that layout back into the existing groups. Adding a public field
 * to a group puts it in the save with no other change.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// The saved player data. Each part is written to XML field by field and read back with the
/// GeneralUtilsScript readers, so a field missing from an old save keeps its default.
/// </summary>
public class PlayerDataVO
{
    public class BaseVO
    {
        public void WriteXml(XmlElement parent)
        {
            // The element is named by the runtime class, such as GeneralVO, and ReadXml looks it
            // up by that name, so renaming a group class stops old saves from loading into it.
            XmlElement element = parent.OwnerDocument.CreateElement(GetType().Name);
            parent.AppendChild(element);
            foreach (FieldInfo field in GetType().GetFields())
            {
                XmlElement value = parent.OwnerDocument.CreateElement(field.Name);
                // The invariant culture writes a float such as 0.5 as "0.5" on every device, never
                // "0,5"; a null string field is written as an empty element.
                value.InnerText = System.Convert.ToString(field.GetValue(this), System.Globalization.CultureInfo.InvariantCulture);
                element.AppendChild(value);
            }
        }

        public void ReadXml(XmlElement parent)
        {
            XmlElement element = parent == null ? null : parent[GetType().Name];
            foreach (FieldInfo field in GetType().GetFields())
            {
                XmlElement value = element == null ? null : element[field.Name];
                object current = field.GetValue(this);
                // bool, float and int fields pass their current value to the GeneralUtilsScript
                // reader as its fallback; every other field here is a string, which takes the
                // element's text and keeps its value when the element is missing.
                if (field.FieldType == typeof(bool)) { bool b; GeneralUtilsScript.setBoolValue(value, out b, (bool)current); field.SetValue(this, b); }
                else if (field.FieldType == typeof(float)) { float f; GeneralUtilsScript.setFloatValue(value, out f, (float)current); field.SetValue(this, f); }
                else if (field.FieldType == typeof(int)) { int i; GeneralUtilsScript.setIntlValue(value, out i, (int)current); field.SetValue(this, i); }
                else if (value != null) { field.SetValue(this, value.InnerText); }
            }
        }
    }

    public class GeneralVO : BaseVO
    {
        public bool isFirstTime = true;
        public bool autoSigninGoogle = false;
        /// <summary>
        /// Random.Range with int bounds excludes the maximum, so each new object gets 0 or 1; a
        /// loaded save replaces it.
        /// </summary>
        public int ABNumber = Random.Range(0, 2);
        public bool privacyPolicyAgreed = false;
        public float totalGameTimePlayed = 0;
        public int lastScreenPlayed = 0;
        public bool fbMinTimeEventSent = false;
        public bool soundsEnabled = true;
        public float soundsVolume = 1;
        public float musicVolume = 1;
        public bool allowScreenSelection = false;
        public string FBUserIdToken = "";
        public bool playerFinishedPart1 = false;
        public bool playerFinishedPart2 = false;
        public bool userIsAThief = false;
    }

    public class PaymentVO : BaseVO
    {
        public bool part2Open = false;
        public bool part3Open = false;
        public bool markDiscountOnChapter2 = false;
        public bool markDiscountOnChapter3 = false;
        public int bHintCount = 3;
        public int picHintCount = 3;
    }

    public class ConfigurationVO : BaseVO
    {
        public bool showSelfieCamera = false;
        public bool allowGOW = false;
        public bool fbAnalyticsEnabled = true;
        public float fbAnalyticsEnabledDelay = 0;
        public int simonGameNumOfLevels = 5;
        public int focusTimeSec = 0;
        public bool showInterstitials = false;
        public int interstitialsMap = 0;
        public float desertMemoryGameDelay = 0;
        public bool allowKochava = false;
    }

    public class BlockUserVO : BaseVO
    {
        public bool blockUser = false;
        public string blockMessage = "";
    }

    public class RateUsVO : BaseVO
    {
        public bool doNotShowAgain = false;
        public bool disableIOS11Review = false;
    }

    public class SavingPointInfoVO : BaseVO
    {
        public bool screen35CableIsConnected = false;
        public bool screen35TookCable = false;
        public bool screen35WonMemoryGame = false;
        public bool screen36CableIsConnected = false;
        public bool screen36WonSimonGame = false;
    }

    public GeneralVO general = new GeneralVO();
    public PaymentVO payment = new PaymentVO();
    public ConfigurationVO configuration = new ConfigurationVO();
    public BlockUserVO blockUser = new BlockUserVO();
    public RateUsVO rateUs = new RateUsVO();
    public SavingPointInfoVO savingPointInfo = new SavingPointInfoVO();

    // The game-flow steps already sent, as "screenIndex:eventId".
    private HashSet<string> mFlows = new HashSet<string>();

    /// <summary>
    /// True only the first time this screen and event pair is marked.
    /// </summary>
    public bool MarkFlowWithCheck(int screenIndex, int eventId)
    {
        // Screen 3 and event 7 give the key "3:7", and the answer is HashSet.Add's: true when the
        // key is new, false on a repeat.
        return mFlows.Add(screenIndex + ":" + eventId);
    }

    private BaseVO[] Parts()
    {
        // Writing and reading both walk this array, so a group left out of it is neither saved nor
        // loaded.
        return new BaseVO[] { general, payment, configuration, blockUser, rateUs, savingPointInfo };
    }

    public string ConvertToXMLStr()
    {
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("PlayerData");
        doc.AppendChild(root);
        foreach (BaseVO part in Parts())
        {
            part.WriteXml(root);
        }
        XmlElement flows = doc.CreateElement("flows");
        flows.InnerText = string.Join(",", mFlows);
        root.AppendChild(flows);
        return doc.OuterXml;
    }

    public void LoadFromString(string xml)
    {
        XmlDocument doc = new XmlDocument();
        // LoadXml throws on malformed or empty text before any group is touched.
        doc.LoadXml(xml);
        XmlElement root = doc.DocumentElement;
        foreach (BaseVO part in Parts())
        {
            part.ReadXml(root);
        }
        XmlElement flows = root["flows"];
        // The set is replaced, not merged: a save without a flows element clears every mark, and
        // RemoveEmptyEntries turns an empty element into an empty set rather than one empty key.
        mFlows = new HashSet<string>(flows == null ? new string[0] : flows.InnerText.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
    }
}
