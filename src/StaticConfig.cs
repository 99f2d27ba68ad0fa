/*
 * Loads bike, road and prop definitions from two encrypted XML resources into static arrays and
 * keeps the store prices for them. ReadConfig must run first: it decrypts the static config to
 * build Moto, Road and Prop with names, stats and race settings, then decrypts the platform config
 * to attach pay codes and prices. The other static methods index into those arrays and throw a
 * NullReferenceException while they are still null. GetProduct and GetTypeAndIndex map store
 * identifiers back to entries, while StorePrices and LoadStoredPrices save and restore formatted
 * prices through GameDataSys. RoadOne stands for whichever road Config.currentRoadProductId
 * selects, and its price setters write to every road at once.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Xml.Linq;

public class StaticConfig : MonoBehaviour
{
    /// <summary>
    /// These counts are only initial values; ReadConfig replaces each one with the Count attribute
    /// of its XML section.
    /// </summary>
    public static int motoCount = 6;
    public static int roadCount = 12;
    public static int propCount = 6;
    /// <summary>
    /// Passed as the key to StringEncryption.Decrypt for both config resources, where it is
    /// MD5-hashed into the TripleDES key, so it has to match the key the resources were encrypted
    /// with.
    /// </summary>
    public static readonly string decryptKey = "YOUR_CONFIG_DECRYPT_KEY";   
    /// <summary>
    /// Null until ReadConfig runs; ReadConfig treats non-null Moto and Road as a sign that loading
    /// has already happened.
    /// </summary>
    public static MotoAttribute[] Moto = null;
    public static RoadAttribute[] Road = null;
    public static PropAttribute[] Prop = null;
    /// <summary>
    /// Unlike the arrays, these two are created at class load, so their price fields can be
    /// assigned in ReadConfig without further setup.
    /// </summary>
    public static RoadOneAttribute RoadOne = new RoadOneAttribute();
    public static RoadAllAttribute RoadAll = new RoadAllAttribute();

    public class MotoAttribute : ProductAttribute
    {
        /// <summary>
        /// ReadConfig fills this from the first three comma-separated values of the Performance
        /// attribute.
        /// </summary>
        public int[] Performance;       
        public int[] PerformanceBar;        
        private int unlockWorth;        
        public MotoAttribute(int index)
        {
            ProductClass = ProductClass.Moto;
            Index = index;
        }
        /// <summary>
        /// Only hundreds survive a round trip, because the setter divides by 100 with integer
        /// truncation.
        /// </summary>
        public int UnlockWorth
        {
            get 
            {                
                // For a stored 32, this returns (32 - 7) * 100 = 2500.
                return (unlockWorth - 7) * 100;                
            }
            set 
            {                
                // Setting 2550 stores 2550 / 100 + 7 = 32, so reading it back gives 2500, not
                // 2550.
                unlockWorth = value / 100 + 7;                
            }
        }
    }

    public class RoadAttribute : ProductAttribute
    {
        public string Description;                  
        public int Laps;
        public int ComputerMotoCount;
        public int ClassIndex;
        /// <summary>
        /// ReadConfig sets this to 0 when the XML has no UnlockCondition attribute.
        /// </summary>
        public int UnlockCondition;        
        /// <summary>
        /// ReadConfig gives this one entry more than ComputerMotoCount.
        /// </summary>
        public int[] RewardPrestiges;        
        public Vector3 SmallMapPosition;        
        public Vector2 SmallMapSize;        
        public Vector3 HeadmostMotoPosition;        
        public Quaternion HeadmostMotoRotation;               
        public int[] Difficulty;
        public RoadAttribute(int index)
        {            
            ProductClass = ProductClass.Road;
            Index = index;
        }
    }

    public class PropAttribute : ProductAttribute
    {        
        public int MissileCount;        
        public int NitrogenCount;
        public PropAttribute(int index)
        { 
            ProductClass = ProductClass.Prop;
            Index = index;
        }
    }

    public class RoadOneAttribute : ProductAttribute
    {
        public RoadOneAttribute() { ProductClass = ProductClass.RoadOne; }
        /// <summary>
        /// Index, Name and the price getters all follow Config.currentRoadProductId, so the same
        /// object describes a different road whenever that value changes.
        /// </summary>
        public override int Index
        {
            get { return Config.currentRoadProductId; }            
        }
        public override string Name
        {
            get { return Road[Index].Name; }
        }
        public override string PayCode
        {
            get { return Road[Index].PayCode; }            
            // Writing a pay code here overwrites it on every road. Road must already be loaded.
            set
            {
                for (int i = 0; i < Road.Length; i++) Road[i].PayCode = value;
            }
        }
        public override float Price
        {
            get { return Road[Index].Price; }
            set 
            { 
                // Like PayCode, a price set here is copied to every road in the array.
                for (int i = 0; i < Road.Length; i++) Road[i].Price = value; 
            }
        } 
        public override string FormattedPrice
        {
            get { return Road[Index].FormattedPrice; }            
            set
            {
                for (int i = 0; i < Road.Length; i++) Road[i].FormattedPrice = value;
            }
        }        
    }    
    public class RoadAllAttribute : ProductAttribute
    {
        public RoadAllAttribute() { ProductClass = ProductClass.RoadAll; }
    }

    /// <summary>
    /// Shifts each character down by 1, 2, 3 in a repeating cycle; decodeString adds the same
    /// amounts back. For example, "abc" (codes 97, 98, 99) becomes three characters of code 96. A
    /// code smaller than its shift wraps around when cast to char, and decodeString wraps it back
    /// to the original.
    /// </summary>
    public static string encodeString(string text)
    {
        char[] s = text.ToCharArray();
        string result = string.Empty;
        for(int i = 0; i < s.Length; i++)
        {
            // Concatenating in the loop builds a new string for each character, so the cost grows
            // with the square of the length.
            result += (char)(s[i] - (i % 3 + 1));
        }
        return result;
    }
    public static string decodeString(string text)
    {
        char[] s = text.ToCharArray();
        string result = string.Empty;
        for (int i = 0; i < s.Length; i++)
        {
            result += (char)(s[i] + (i % 3 + 1));
        }
        return result;
    }
    /// <summary>
    /// Checks RoadOne, then RoadAll, then bikes, props and roads, and the first ProductId match
    /// wins. It returns null when nothing matches.
    /// </summary>
    public static ProductAttribute GetProduct(string productId)
    {
        if (RoadOne.ProductId == productId) return RoadOne;
        if ( RoadAll.ProductId == productId ) return RoadAll;
        for (int i = 0; i < Moto.Length; i++ )
        {
            if (Moto[i].ProductId == productId) return Moto[i];
        }
        for (int i = 0; i < Prop.Length; i++)
        {
            if (Prop[i].ProductId == productId) return Prop[i];
        }
        for (int i = 0; i < Road.Length; i++)
        {
            if (Road[i].ProductId == productId) return Road[i];
        }
        return null;
    }
    /// <summary>
    /// On success, type is "moto", "prop" or "road". On failure, type and index keep the caller's
    /// values.
    /// </summary>
    public static bool GetTypeAndIndex(string payCode, ref string type, ref int index)
    {        
        for (int i = 0; i < Moto.Length; i++)
        {
            if (Moto[i].PayCode == payCode)
            {
                type = "moto";
                index = i;
                return true;
            }
        }
        for (int i = 0; i < Prop.Length; i++)
        {
            if (Prop[i].PayCode == payCode)
            {
                type = "prop";
                index = i;
                return true;
            }
        }
        // A road purchase is recognized only by comparing against the second road's pay code. The
        // index reported is Config.currentRoadProductId, not the position of the road that
        // matched.
        if (Road[1].PayCode == payCode)
        {
            type = "road";
            index = Config.currentRoadProductId;
            return true;
        }
        if (RoadAll.PayCode == payCode)
        {
            type = "road";
            index = 88;
            return true;
        }
        // Returns false after logging.
        Debug.LogError("Cannot find code " + payCode);
        return false;
    }
    
    /// <summary>
    /// Saves the prices that the store answered, one product class under each key; bikes and prop packs
    /// are joined with '|' in index order.
    /// </summary>
    public static void StorePrices()
    {
        // Moto and Prop must be loaded, so this only works after ReadConfig.
        string[] motoPrices = new string[Moto.Length];
        for (int i = 0; i < Moto.Length; i++) motoPrices[i] = Moto[i].FormattedPrice;
        string[] propPrices = new string[Prop.Length];
        for (int i = 0; i < Prop.Length; i++) propPrices[i] = Prop[i].FormattedPrice;
        GameDataSys.SetString(GameDataKey.motoUnlockPriceText.ToString(), string.Join("|", motoPrices));
        GameDataSys.SetString(GameDataKey.propUnlockPriceText.ToString(), string.Join("|", propPrices));
        // RoadOne.FormattedPrice is the price of the currently selected road, so only that one
        // road price is saved.
        GameDataSys.SetString(GameDataKey.roadUnlockPriceText.ToString(), RoadOne.FormattedPrice);
        GameDataSys.SetString(GameDataKey.roadAllUnlockPriceText.ToString(), RoadAll.FormattedPrice);
        GameDataSys.Flush();
    }

    /// <summary>
    /// Puts back the store's prices saved by StorePrices over the configured ones.
    /// </summary>
    public static void LoadStoredPrices()
    {
        // A missing key yields an empty string. Splitting it gives one empty element, which is
        // skipped, so the configured prices stay.
        string[] motoPrices = GameDataSys.GetString(GameDataKey.motoUnlockPriceText.ToString(), string.Empty).Split('|');
        // Bounded by both lengths, so a saved list from a different number of bikes neither throws
        // nor overruns.
        for (int i = 0; i < Moto.Length && i < motoPrices.Length; i++)
        {
            if (!string.IsNullOrEmpty(motoPrices[i])) Moto[i].FormattedPrice = motoPrices[i];
        }
        string[] propPrices = GameDataSys.GetString(GameDataKey.propUnlockPriceText.ToString(), string.Empty).Split('|');
        for (int i = 0; i < Prop.Length && i < propPrices.Length; i++)
        {
            if (!string.IsNullOrEmpty(propPrices[i])) Prop[i].FormattedPrice = propPrices[i];
        }
        string roadPrice = GameDataSys.GetString(GameDataKey.roadUnlockPriceText.ToString(), string.Empty);
        // Through the RoadOne setter, this one saved price is written to every road.
        if (!string.IsNullOrEmpty(roadPrice)) RoadOne.FormattedPrice = roadPrice;
        string roadAllPrice = GameDataSys.GetString(GameDataKey.roadAllUnlockPriceText.ToString(), string.Empty);
        if (!string.IsNullOrEmpty(roadAllPrice)) RoadAll.FormattedPrice = roadAllPrice;
    }

    public static void ReadConfig()
    {
        // Returns early after the first successful load, so a language change after that does not
        // reload names or descriptions.
        if (Moto != null && Road != null) return;
        string nameString = "Name";
        string descriptionString = "Description_zh";
        // Names come from the Name attribute and descriptions from the Description_zh child
        // element; English uses Name_en and Description_en instead.
        if (!Config.isChineseLanguage)
        { 
            nameString = "Name_en";
            descriptionString = "Description_en";
        }        
        // The resource text is decrypted and then parsed as XML. A wrong key or a missing resource
        // throws here, before any array is built.
        string resourceString = Resources.Load("Config/StaticConfig").ToString();
        resourceString = StringEncryption.Decrypt(resourceString, decryptKey);
        XDocument configFile = XDocument.Parse(resourceString);
        XElement motoRoot = configFile.Root.Element("moto");
        motoCount = int.Parse(motoRoot.Attribute("Count").Value);
        Moto = new MotoAttribute[motoCount];
        // Every entry is created before any is filled, so an entry whose XML element is missing
        // still exists with default fields.
        for (int i = 0; i < Moto.Length; i++)
        {
            Moto[i] = new MotoAttribute(i);
        }
        for (int i = 0; i < motoCount; i++)
        {            
            // Element names are 1-based with two digits: i = 0 looks up moto_01, and i = 9 looks
            // up moto_10.
            XElement motoElement = motoRoot.Element(string.Format("moto_{0:00}", i + 1));
            if (motoElement == null)
            {
                if(i < motoCount) Debug.LogError(string.Format("Error in ReadConfig moto i={0}", i));
                // Stops at the first missing element, leaving that entry and all later ones with a
                // null Name and null stat arrays.
                break;
            }                        
            Moto[i].Name = motoElement.Attribute(nameString).Value;
            if (motoElement.Attribute("Worth") != null)
            {
                Moto[i].UnlockWorth = int.Parse(motoElement.Attribute("Worth").Value);
            }
            else
            {
                // With no Worth attribute, UnlockWorth reads back as 10000000 (stored as 100007).
                Moto[i].UnlockWorth = 10000000;
            }
            // Only the first three values are used. Fewer than three values throws
            // IndexOutOfRangeException.
            string[] strings = motoElement.Attribute("Performance").Value.Split(new char[] { ',' });
            Moto[i].Performance = new int[] { int.Parse(strings[0]), int.Parse(strings[1]), int.Parse(strings[2]) };
            strings = motoElement.Attribute("PerformanceBar").Value.Split(new char[] { ',' });
            Moto[i].PerformanceBar = new int[] { int.Parse(strings[0]), int.Parse(strings[1]), int.Parse(strings[2]) };            
        }

        XElement roadRoot = configFile.Root.Element("saidao");
        roadCount = int.Parse(roadRoot.Attribute("Count").Value);
        Road = new RoadAttribute[roadCount];
        for(int i = 0; i < Road.Length; i++)
        {
            Road[i] = new RoadAttribute(i);
        } 
        for (int i = 0; i < roadCount; i++)
        {
            XElement roadElement = roadRoot.Element(string.Format("saidao_{0:00}", i + 1));
            if (roadElement == null)
            {
                if(i < roadCount) Debug.LogError(string.Format("Error in ReadConfig saidao i={0}", i));
                break;
            }
            // Turns the literal two characters backslash and n from the XML into real line breaks.
            Road[i].Name = roadElement.Attribute(nameString).Value.Replace("\\n","\n");
            Road[i].Laps = int.Parse(roadElement.Attribute("Laps").Value);
            Road[i].ComputerMotoCount = int.Parse(roadElement.Attribute("MotoCount").Value);
            Road[i].ClassIndex = int.Parse(roadElement.Attribute("Class").Value);
            if (roadElement.Attribute("UnlockCondition") != null)
            {
                Road[i].UnlockCondition = int.Parse(roadElement.Attribute("UnlockCondition").Value);                
            }
            else
            {
                Road[i].UnlockCondition = 0;
            }
            XElement description = roadElement.Element(descriptionString);
            if (description != null)
            {
                Road[i].Description = description.Value.Replace("\\n","\n");
            }
            else
            {
                Road[i].Description = string.Empty;
            }
            string[] strings = roadElement.Attribute("RewardPrestiges").Value.Split(new char[] { ',' });            
            // Example: MotoCount 3 with "50,30" gives [50, 30, 0, 0]. Missing places are zero, and
            // values beyond the array length are ignored.
            Road[i].RewardPrestiges = new int[Road[i].ComputerMotoCount + 1];
            for (int t = 0; t < Road[i].RewardPrestiges.Length; t++)
            {
                if (t < strings.Length)
                {
                    Road[i].RewardPrestiges[t] = int.Parse(strings[t]);
                }
                else
                {                    
                    Road[i].RewardPrestiges[t] = 0;
                }
            }
            // SmallMap is optional; without it, the position and size stay zero vectors.
            XElement smallMapElement = roadElement.Element("SmallMap");
            if (smallMapElement != null)
            {
                strings = smallMapElement.Attribute("Position").Value.Split(new char[] { ',' });
                // InvariantCulture makes "1.5" parse the same on devices whose locale uses a comma
                // as the decimal separator.
                Road[i].SmallMapPosition = new Vector3(float.Parse(strings[0], CultureInfo.InvariantCulture), float.Parse(strings[1], CultureInfo.InvariantCulture), float.Parse(strings[2], CultureInfo.InvariantCulture));
                strings = smallMapElement.Attribute("Size").Value.Split(new char[] { ',' });
                Road[i].SmallMapSize = new Vector2(float.Parse(strings[0], CultureInfo.InvariantCulture), float.Parse(strings[1], CultureInfo.InvariantCulture));
            }            
            // HeadmostMoto and ComputerMoto are required; if either element is missing, the
            // attribute access throws.
            XElement headmostMotoElement = roadElement.Element("HeadmostMoto");
            string[] position = headmostMotoElement.Attribute("Position").Value.Split(new char[] { ',' });
            string[] rotation = headmostMotoElement.Attribute("Rotation").Value.Split(new char[] { ',' });
            // This only logs. With fewer than three parts the parse below still throws, and extra
            // parts are ignored.
            if (position.Length != 3 || rotation.Length != 3) Debug.LogError("Config error in " + roadElement.Name);
            Road[i].HeadmostMotoPosition = new Vector3(float.Parse(position[0], CultureInfo.InvariantCulture), float.Parse(position[1], CultureInfo.InvariantCulture), float.Parse(position[2], CultureInfo.InvariantCulture));
            // The rotation is given as Euler angles in degrees.
            Road[i].HeadmostMotoRotation = Quaternion.Euler(float.Parse(rotation[0], CultureInfo.InvariantCulture), float.Parse(rotation[1], CultureInfo.InvariantCulture), float.Parse(rotation[2], CultureInfo.InvariantCulture));
            XElement computerMotoElement = roadElement.Element("ComputerMoto");
            Road[i].Difficulty = new int[3];
            // The Difficulty attribute must hold at least three comma-separated integers.
            Road[i].Difficulty[0] = int.Parse(computerMotoElement.Attribute("Difficulty").Value.Split(new char[] { ',' })[0]);
            Road[i].Difficulty[1] = int.Parse(computerMotoElement.Attribute("Difficulty").Value.Split(new char[] { ',' })[1]);
            Road[i].Difficulty[2] = int.Parse(computerMotoElement.Attribute("Difficulty").Value.Split(new char[] { ',' })[2]);            
        }

        XElement propRoot = configFile.Root.Element("props");
        propCount = int.Parse(propRoot.Attribute("Count").Value);
        Prop = new PropAttribute[propCount];
        for (int i = 0; i < Prop.Length; i++)
        {
            Prop[i] = new PropAttribute(i);
        }
        for (int i = 0; i < propCount; i++)
        {
            XElement propElement = propRoot.Element(string.Format("prop_{0:00}", i + 1));
            if(propElement == null)
            {
                if(i < propCount) Debug.LogError(string.Format("Error in ReadStaticConfig prop i={0}", i));
                break;
            }            
            Prop[i].Name = propElement.Attribute(nameString).Value.Replace("\\n","\n");
            Prop[i].MissileCount = int.Parse(propElement.Attribute("MissileCount").Value);
            Prop[i].NitrogenCount = int.Parse(propElement.Attribute("NitrogenCount").Value);
        }

        string currencyString = "￥";
        string priceString = "PriceCNY";
        string priceAllString = "PriceAllCNY";
        // Prices are read from the USD attributes, and the display text is "$" followed by the raw
        // attribute text, so "0.99" shows as "$0.99".
        currencyString = "$";
        priceString = "PriceUSD";
        priceAllString = "PriceAllUSD";
         
        resourceString = Resources.Load("Config/PlatformConfig").ToString();
        resourceString = StringEncryption.Decrypt(resourceString, decryptKey);
        configFile = XDocument.Parse(resourceString);
        motoRoot = configFile.Root.Element("moto");
        // Starts at index 1, so the first bike gets no pay code or price from this file.
        for (int i = 1; i < Moto.Length; i++)
        {
            XElement motoElement = motoRoot.Element(string.Format("moto_{0:00}", i + 1));
            if (motoElement == null)
            {
                continue;
            }
            Moto[i].PayCode = motoElement.Attribute("Code").Value;
            Moto[i].Price = float.Parse(motoElement.Attribute(priceString).Value, CultureInfo.InvariantCulture);            
            Moto[i].FormattedPrice = currencyString + motoElement.Attribute(priceString).Value;
        }
        
        roadRoot = configFile.Root.Element("saidao");        
        // Both road-wide prices are optional attributes on the saidao element itself.
        if (roadRoot.Attribute(priceString) != null)
        {
            RoadOne.Price = float.Parse(roadRoot.Attribute(priceString).Value, CultureInfo.InvariantCulture);
            // This writes the shared code and price to every road. The loop below then overwrites
            // roads from index 1, so Road[0] keeps these shared values.
            RoadOne.PayCode = roadRoot.Attribute("Code").Value;
            RoadOne.FormattedPrice = currencyString + roadRoot.Attribute(priceString).Value;
        }        
        if (roadRoot.Attribute(priceAllString) != null)
        {
            RoadAll.Price = float.Parse(roadRoot.Attribute(priceAllString).Value, CultureInfo.InvariantCulture);
            RoadAll.PayCode = roadRoot.Attribute("CodeAll").Value;            
            RoadAll.FormattedPrice = currencyString + roadRoot.Attribute(priceAllString).Value;
        }        
        for (int i = 1; i < Road.Length; i++)
        {
            XElement roadElement = roadRoot.Element(string.Format("saidao_{0:00}", i + 1));
            if (roadElement == null)
            {
                continue;
            }
            Road[i].PayCode = roadElement.Attribute("Code").Value;
            Road[i].Price = float.Parse(roadElement.Attribute(priceString).Value, CultureInfo.InvariantCulture);
            Road[i].FormattedPrice = currencyString + roadElement.Attribute(priceString).Value;
        }
        

        propRoot = configFile.Root.Element("props");
        // Unlike the bike and road loops, props start at index 0. A missing element is only
        // logged, and that prop keeps its default price fields.
        for (int i = 0; i < Prop.Length; i++)
        {
            XElement propElement = propRoot.Element(string.Format("prop_{0:00}", i + 1));
            if (propElement == null)
            {
                Debug.Log(string.Format("Error in ReadConfig prop i={0}", i));
                continue;
            }
            
            Prop[i].PayCode = propElement.Attribute("Code").Value;
            Prop[i].Price = float.Parse(propElement.Attribute(priceString).Value, CultureInfo.InvariantCulture);            
            Prop[i].FormattedPrice = currencyString + propElement.Attribute(priceString).Value;            
        }        
    }
}
