using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;



/// <summary>
/// XML-backed settings store. Sections are elements under one root named rootName, and values are
/// attributes on those elements. Section paths use '/', as in Sec1/Sec2.
/// </summary>
[Serializable]
public class Settings
{
    private XmlDocument doc;
    private string ffileName;
    private string rootName;
    /// <summary>
    /// Backing field. Changes should go through funsavedchanges so that SettingsChanged fires.
    /// </summary>
    private bool funsavedchanges_internal;
    private bool freadonly;                      // if true, properties of this class are not writeable
    public event EventHandler<EventArgs> SettingsChanged;

    public bool ReadOnly
    {
        set 
		{
			freadonly = value;
        }
        get 
		{
			return freadonly;
        }
    }
    public bool UnsavedChanges
    {
        get
        {
            return funsavedchanges_internal;
        }

    }
    /// <summary>
    /// Empty when the root element has no guid attribute. Save adds one if it is absent; SaveAs and
    /// the copy constructor replace it.
    /// </summary>
    public string Guid
    {
        get { return ReadString("","guid",string.Empty); }
    }
    /// <summary>
    /// SettingsChanged fires only when the flag actually flips. Repeated writes raise it once,
    /// until the next Flush or Reload clears the flag.
    /// </summary>
    private bool funsavedchanges
    {
        get
        {
            return funsavedchanges_internal;
        }
        set
        {
            if (funsavedchanges_internal != value)
            {
                funsavedchanges_internal = value;
                if (SettingsChanged != null)
                    SettingsChanged(this, new EventArgs());
            }

        }
    }


    /// <summary>
    /// Never throws. It returns true with the body in responseFromServer, or false with the
    /// exception message there instead. The explicit proxy is used only for a non-empty
    /// proxyAddress, and credentials only when both user name and password are given. Otherwise it
    /// uses the system proxy with the default credentials.
    /// </summary>
    public static bool simpleWebRequest(string url, out string responseFromServer, string proxyAddress = null, int proxyPort = 0, string proxyUsername = null, string proxyPassword = null)
    {
        bool ret = false;

        try
        {
		
			WebRequest request = WebRequest.Create(url);
            request.Method = "GET";


            if (!(string.IsNullOrEmpty(proxyAddress)))
            {

                WebProxy myProxy = new WebProxy(proxyAddress, proxyPort);
                if (!(string.IsNullOrEmpty(proxyUsername)) && !(string.IsNullOrEmpty(proxyPassword)))
                {
                    myProxy.Credentials = new NetworkCredential(proxyUsername, proxyPassword);
                }
                request.Proxy = myProxy;

            }
            else
            {

                IWebProxy defaultWebProxy = WebRequest.GetSystemWebProxy();
                defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
                request.Proxy = defaultWebProxy;

            }


            WebResponse response = request.GetResponse();
            Stream dataStream = response.GetResponseStream();

            StreamReader reader = new StreamReader(dataStream);
            responseFromServer = reader.ReadToEnd();
            reader.Close();
            dataStream.Close();
            response.Close();
            


            ret = true;
            
        }
        catch (Exception e)
        {
            responseFromServer = e.Message;

        }

        return ret;
    }

    /// <summary>
    /// Sign the xml document and reference with the provided key
    /// </summary>
    /// <param name="privateKeyXMLString">The XML key agreed with the distributor</param>
    public void SignXml(string privateKeyXMLString)
    {

        // This assumes the document was initialized and loaded so that it's in memory.

        // A signature from an earlier save is dropped, so the document carries only the new one.
        XmlNodeList oldSignatures = doc.GetElementsByTagName("Signature");
        // Removed from last to first because the node list is live and shrinks as nodes are
        // removed.
        for (int i = oldSignatures.Count - 1; i >= 0; i--)
            oldSignatures[i].ParentNode.RemoveChild(oldSignatures[i]);

        // Instantiate the DSA key - "Private key! - DO Not Share!"
        DSACryptoServiceProvider Key = new DSACryptoServiceProvider();
        Key.FromXmlString(privateKeyXMLString);

        // Instantiate a SignedXml object that will perform the work of signing the XML data
        SignedXml signedXml = new SignedXml(doc) { SigningKey = Key };

        // Create a reference object and give it the empty URI to identify the document to be signed.
        Reference reference = new Reference();
        reference.Uri = "";

        // Add a transformation to the reference object.
        XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
        // The enveloped transform leaves the Signature element out of the digest. This is what
        // allows the signature to sit inside the document it signs.
        reference.AddTransform(env);

        // Add the reference to the SignedXml object.
        signedXml.AddReference(reference);

        // Compute the signature.
        signedXml.ComputeSignature();

        // Append the XML representation of the signature to the XML document.
        System.Xml.XmlElement node = signedXml.GetXml();
        // ImportNode makes this document the owner of the element before it is appended under the
        // root.
        doc.DocumentElement.AppendChild(doc.ImportNode(node, true));

    }

    /// <summary>
    /// Verify an xml document that was signed partner.
    /// </summary>
    /// <param name="publicKeyXMLString">public key string supplied by distributor. private side is not allowed on the client side</param>
    /// <returns></returns>
    public bool VerifyXml(string publicKeyXMLString)
    {

        // This assumes the document was initialized and loaded so that it's in memory.
        XmlDocument xmlDocument = new XmlDocument { PreserveWhitespace = true };
        xmlDocument.Load(ffileName);

        DSACryptoServiceProvider Key = new DSACryptoServiceProvider();
        Key.FromXmlString(publicKeyXMLString);

        SignedXml signedXml = new SignedXml(doc);

        // Retrieve the signature elements
        XmlNodeList nodeList = doc.GetElementsByTagName("Signature");

        // Exactly one Signature element is accepted. None, or more than one, throws
        // CryptographicException instead of returning false.
        if (nodeList.Count <= 0)
        {
            throw new CryptographicException("Verification failed: No Signature was found in the document.");
        }

        if (nodeList.Count >= 2)
        {
            throw new CryptographicException("Verification failed: More that one signature was found for the document.");
        }

        signedXml.LoadXml((XmlElement)nodeList[0]);

        // Return results of the verification.
        return signedXml.CheckSignature(Key);
    }

    public string Filename
    {
        get { return ffileName; }
    }


    #region "generic function."
    // Convert a string to utf8 bytes array to be compatible with other languages
    private static byte[] StringToByteArray(string str)
    {
        return new UTF8Encoding().GetBytes(str);
    }


    // Convert a utf8 byte array to a string
    private string ByteArrayToString(byte[] input)
    {
        return new UTF8Encoding().GetString(input);
    }

    /// <summary>
    /// Convert the object to a base64 encoded string
    /// </summary>
    /// <param name="obj">The object to serialize</param>
    public string ObjectToString(Object obj)
    {

        // Only values that ValueBinder accepts can be read back by StringToObject. Anything else
        // makes ReadObject return its default.
        byte[] brretval;

        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, obj);
            // ToArray copies only the written bytes, without the stream's spare capacity.
            brretval = ms.ToArray();
        }

        return Convert.ToBase64String(brretval);
    }

    /// <summary>
    /// Creat an object from a base64 encoded string. Only plain values are made (see ValueBinder);
    /// any other type throws SerializationException.
    /// </summary>
    /// <param name="base64String">An object instance</param>
    public Object StringToObject(string base64String)
    {
        // Invalid base64 throws FormatException here, and ReadObject turns that into its default.
        byte[] byteArray = Convert.FromBase64String(base64String);
        Object obj;

        using (MemoryStream memStream = new MemoryStream(byteArray, 0, byteArray.Length))
        {
            memStream.Write(byteArray, 0, byteArray.Length);
            memStream.Position = 0;

            // The binder is set before Deserialize, so every type named in the stream is checked,
            // including element types of arrays and lists.
            BinaryFormatter bf = new BinaryFormatter { Binder = new ValueBinder() };
            obj = bf.Deserialize(memStream);
        }

        return obj;
    }

    /// <summary>
    /// Binds only primitives, strings, decimals, dates, and arrays and lists of them, so data
    /// from a settings file cannot make objects of any other type.
    /// </summary>
    private sealed class ValueBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve. isValue rejects null, so
            // unknown types throw as well.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (!isValue(type))
                throw new SerializationException("Type not allowed in settings: " + typeName);
            return type;
        }

        private static bool isValue(Type type)
        {
            if (type == null)
                return false;
            // Arrays and List<T> pass only when their element type passes the same check,
            // recursively; for example, int[][] or List<string[]> are accepted.
            if (type.IsArray)
                return isValue(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return isValue(type.GetGenericArguments()[0]);
            // IsPrimitive covers bool, char, the integer types, IntPtr, UIntPtr, float and double.
            // decimal, string and DateTime need their own tests.
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
    #endregion generic function.

    #region undo

    // so in winforms the settings browser or wherever can call undo to get the initial state loaded back into the document
    public void Undo()
    {
        Reload();
    }


    /// <summary>
    /// Discards in-memory edits by re-reading ffileName. For an instance built from a URL, that is
    /// the URL text.
    /// </summary>
    public void Reload()
    {
        doc.Load(ffileName);
        funsavedchanges = false;
    }
    #endregion undo




    /// <summary>
    /// Loads fileName when it exists and overwrite is false. Otherwise it starts a document holding
    /// only a declaration and the root element, and nothing is written until Flush or Save.
    /// </summary>
    public Settings(string fileName, string rootName, bool overwrite = false)
    {
        funsavedchanges = false;
        ffileName = fileName;
        this.rootName = rootName;
        freadonly = false;

        doc = new XmlDocument();
        if (File.Exists(fileName) && !overwrite)
        {
            doc.Load(fileName);
        }
        else
        {
            CreateSettingsDocument();
        }
    }
   

    public Settings(string fileName, bool overwrite = false) : this(fileName, "Settings", overwrite)
    {
    }


    protected static string preDefFileName
    {
        get
        {
            // strip characters that are invalid in file names from the app name
            var invalidFileNameChars = new string(Path.GetInvalidFileNameChars());
            var appName = Regex.Replace(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + "<>", "[" + invalidFileNameChars + "]+", "", RegexOptions.Compiled);


            var roamingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var settingsFolder = Path.Combine(roamingFolder, appName);
            Directory.CreateDirectory(settingsFolder);  //method auto exits if no need to report. 
            var settingsFile = Path.Combine(settingsFolder, "settings.xml");
            return settingsFile;
        }
    }

    // by design this is useful for roaming
    public Settings(bool overwrite = false) : this(preDefFileName, "Settings", overwrite)
    {
    }


    // used for url files
    public Settings(Uri url, string rootName, string proxyAddress = null, int proxyPort = 0, string proxyUsername = null, string proxyPassword = null)
    {
        funsavedchanges = false;
        // Kept as ffileName, so Reload and a Flush without a filename use the URL.
        ffileName = url.ToString();
        this.rootName = rootName;
        freadonly = false;

        string xmlresult;
        // A failed request throws WebException carrying the message that simpleWebRequest
        // returned.
        if (!simpleWebRequest(ffileName, out xmlresult, proxyAddress, proxyPort, proxyUsername, proxyPassword))
            throw new WebException(xmlresult);
        doc = new XmlDocument();
        // Trim drops whitespace around the body, because LoadXml rejects any text before the XML
        // declaration.
        doc.LoadXml(xmlresult.Trim());
    }

    // is the same as this but without root.
    public Settings(Uri url, string proxyAddress = null, int proxyPort = 0, string proxyUsername = null, string proxyPassword = null) : this(url, "Settings", proxyAddress, proxyPort, proxyUsername, proxyPassword)
    {
    }

    /// <summary>
    /// The chained constructor loads or creates a document at fileName, which is then replaced by a
    /// deep copy of copyFrom's. The copy gets a new guid and is not read-only, whatever copyFrom
    /// is.
    /// </summary>
    public Settings(string fileName, Settings copyFrom) : this(fileName, "Settings")
    {
        funsavedchanges = false;
        this.doc = (XmlDocument)copyFrom.doc.Clone();
        WriteString("","guid", System.Guid.NewGuid().ToString());

    }

    /// <summary>
    /// Clears all entries in section
    /// </summary>
    /// <param name="section">Section name</param>
    public void ClearSection(string section)
    {
        if (freadonly)
            return;
        // The section is joined into an XPath as it stands, and an invalid path throws
        // XPathException here.
        XmlNode node = this.doc.DocumentElement.SelectSingleNode("/" + this.rootName + "/" + section);
        if (node == null)
        {
            return;
        }
        // RemoveAll drops the section's attributes and children but keeps the element itself.
        node.RemoveAll();
        funsavedchanges = true;

    }

    ///  static Settings CreateSettingsDocument() create a new file <!! destructive of existing>
    protected void CreateSettingsDocument()
    {
        // Expects an empty document, because appending a second root element throws.
        doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
        doc.AppendChild(doc.CreateElement(this.rootName));
    }



    /// <summary>
    /// Flushes in memory Settings to xml file
    /// </summary>
    public void Flush(bool sign = false, string privateKeyXMLString = "", string filename = "")
    {
        // A read-only instance skips both signing and saving, and the unsaved flag stays as it
        // was.
        if (freadonly)
            return;

        // Signing comes before saving, so the written file holds the fresh Signature element.
        if (sign)
        {
            SignXml(privateKeyXMLString);
        }

        // An empty filename saves to ffileName. Any other name is saved to without changing
        // ffileName.
        if (filename == "")
        {
            doc.Save(ffileName);
        }
        else
        {
            doc.Save(filename);
        }



        funsavedchanges = false;
    }

    /// <summary>
    /// Removes section
    /// </summary>
    /// <param name="section">Section name</param>
    public void RemoveSection(string section)
    {
        if (freadonly)
            return;
        XmlNode secNode;
        XmlNode docNode = this.doc.DocumentElement;
        secNode = docNode.SelectSingleNode("/" + this.rootName + "/" + section);
        if (secNode != null) secNode.ParentNode.RemoveChild(secNode);
        // Marks changes even when no section was found.
        funsavedchanges = true;
    }

    /// <summary>
    /// Removes value
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    public void RemoveValue(string section, string name)
    {
        if (freadonly)
            return;
        XmlNode docNode = this.doc.DocumentElement;
        // An empty section means values on the root element itself.
        if (section.Length > 0) section = "/" + section;
        XmlNode secNode;
        // A path that cannot be evaluated is treated like a missing section.
        try
        {
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }
        catch
        {
            return;
        }
        if (secNode == null)
        {
            return;
        }
        
        ((XmlElement)secNode).RemoveAttributeNode(name, "");


        funsavedchanges = true;
    }

    public void Save(bool sign = false, string privateKeyXMLString = "")
    {
        if (freadonly)
            return;
        // A document written through Save always carries a guid, and an existing guid is kept.
        if (ReadString("", "guid", string.Empty) == string.Empty)
        {
            WriteString("", "guid", System.Guid.NewGuid().ToString());
        }
        Flush(sign, privateKeyXMLString);
    }

    /// <summary>
    /// Writes a copy under a new guid even when read-only. ffileName is unchanged, so later Save
    /// calls still go to the old file, and the new guid stays in memory.
    /// </summary>
    public void SaveAs(string filename)
    {
        bool readOnly = freadonly;
        // Cleared so that WriteString and Flush are not skipped, then restored afterwards.
        freadonly = false;
        WriteString("", "guid", System.Guid.NewGuid().ToString());
        Flush(false, "", filename); // saves even readonly
        freadonly = readOnly;

    }

    /// <summary>
    /// Creates sections in ini file
    /// </summary>
    /// <param name="section">Section(could be tree-like, for example Sec1/Sec2/Sec3)</param>
    private void createSections(string section)
    {
        if (freadonly)
            return;
        // Empty segments are skipped, so a leading '/' or '//' does no harm. Only missing segments
        // are appended: for 'A/B' with A already present, only B is added. Each segment must be a
        // valid element name, or CreateElement throws.
        string[] sections = section.Split('/');
        XmlNode node = doc.DocumentElement.SelectSingleNode("/" + this.rootName);
        foreach (string tsection in sections)
        {
            if (tsection.Length > 0)
            {
                XmlNode secNode = node.SelectSingleNode(tsection);
                if (secNode == null)
                    secNode = node.AppendChild(doc.CreateElement(tsection));
                node = secNode;
            }
        }

    }

    /// <summary>
    /// Reads Bool value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Bool value</returns>
    public bool ReadBool(string section, string name, bool defaultValue)
    {
        // Only the exact strings bool.TrueString and bool.FalseString count, compared
        // case-sensitively. 'true' or '1' give defaultValue.
        string val = ReadString(section, name, "");
        if (val == bool.TrueString)
            return true;
        else if (val == bool.FalseString)
            return false;
        else
            return defaultValue;
    }

    /// <summary>
    /// Writes Bool value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Bool value</param>
    public void WriteBool(string section, string name, bool value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads DateTime value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>DateTime value</returns>
    public DateTime ReadDateTime(string section, string name, DateTime defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            // Parses with the current culture, the same culture WriteDateTime's ToString uses.
            return Convert.ToDateTime(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes DateTime value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">DateTime value</param>
    public void WriteDateTime(string section, string name, DateTime value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads Double value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Double value</returns>
    public double ReadDouble(string section, string name, double defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            // Invariant culture is used on both write and read, so '1.5' reads back the same under
            // any locale.
            return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes Double value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Double value</param>
    public void WriteDouble(string section, string name, double value)
    {
        WriteString(section, name, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reads Single(float) value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Single value</returns>
    public float ReadFloat(string section, string name, float defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            return Convert.ToSingle(val, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes Single(float) value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Single value</param>
    public void WriteFloat(string section, string name, float value)
    {
        WriteString(section, name, value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reads Int value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Int value</returns>
    public int ReadInt(string section, string name, int defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            // Only FormatException is caught. Text out of int range, such as '3000000000', throws
            // OverflowException to the caller.
            return Convert.ToInt32(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes Int value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Int value</param>
    public void WriteInt(string section, string name, int value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads Long value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    public long ReadLong(string section, string name, long defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            return Convert.ToInt64(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes Long value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Long value</param>
    public void WriteLong(string section, string name, long value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads Short value from section. Returns defaultValue if value was not found
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    public short ReadShort(string section, string name, short defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            // Text outside -32768..32767 throws OverflowException, which is not caught.
            return Convert.ToInt16(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes Short value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Short value</param>
    public void WriteShort(string section, string name, short value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads Object from section. Returns defaultValue if value was not found or is not a plain
    /// value (see StringToObject)
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Object</returns>
    public Object ReadObject(string section, string name, Object defaultValue)
    {
        // Any failure, including a type that ValueBinder rejects, gives defaultValue.
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            return StringToObject(val);
        }
        catch (Exception)
        {
            return defaultValue;
        }

    }

    /// <summary>
    /// Reads string value from section
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Returns string that represents Key value. If such Key or section doesn't exists, then returns defaultValue</returns>
    public string ReadString(string section, string name, string defaultValue)
    {
        // An empty section reads attributes of the root element.
        if (section.Length > 0) section = "/" + section;
        // An invalid path throws XPathException to the caller.
        XmlNode node = this.doc.DocumentElement.SelectSingleNode("/" + this.rootName + section);
        if (node != null)
        {
            foreach (XmlAttribute att in node.Attributes)
            {
                // Attribute names are compared case-sensitively.
                if (att.Name == name) return att.Value;
            }
        }
        return defaultValue;

    }

    /// <summary>
    /// Returns list of readed section
    /// </summary>
    /// <param name="section">Section to get from, root if blank</param>
    /// <returns>List of readed sections</returns>
    public List<string> ReadSections(string section)
    {
        if (section.Length > 0) section = "/" + section;
        List<string> secList = new List<string>();
        XmlNode node = this.doc.DocumentElement.SelectSingleNode("/" + this.rootName + section);
        if (node == null)
        {
            // A missing section yields an empty list, never null.
            return new List<string>();
        }
        // Names of non-element children are included too, for example '#text' for a section
        // holding text.
        foreach (XmlNode secNode in node.ChildNodes)
        {
            secList.Add(secNode.Name);
        }
        return secList;
    }

    /// <summary>
    /// Writes string value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">String value</param>
    public void WriteString(string section, string name, string value)
    {
        if (freadonly)
            return;
        XmlNode docNode = this.doc.DocumentElement;
        if (section.Length > 0) section = "/" + section;
        XmlNode secNode;
        try
        {
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }
        catch (Exception)
        {
            // When the path cannot be evaluated, sections are created and the lookup is retried
            // once.
            createSections(section);
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }
        if (secNode == null) // for sanity
        {
            // A missing section is created along with any missing parents before the attribute is
            // set.
            createSections(section);
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }
        // SetAttributeNode returns the existing attribute or adds an empty one, so the comparison
        // below sees the old value. A new attribute set to '' marks no change.
        XmlAttribute att = ((XmlElement)secNode).SetAttributeNode(name, "");
        if (att.Value != value) funsavedchanges = true;
        att.Value = value;
    }

    /// <summary>
    /// Reads UInt value from section. Returns defaultValue if value was not found.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    public uint ReadUInt(string section, string name, uint defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            // Negative text such as '-1' throws OverflowException, which is not caught.
            return Convert.ToUInt32(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes UInt value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">UInt value</param>
    public void WriteUInt(string section, string name, uint value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads ULong value from section. Returns defaultValue if value was not found.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    public ulong ReadULong(string section, string name, ulong defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            return Convert.ToUInt64(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes ULong value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">ULong value</param>
    public void WriteULong(string section, string name, ulong value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads UShort value from section. Returns defaultValue if value was not found.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="defaultValue">Default value</param>
    public ushort ReadUShort(string section, string name, ushort defaultValue)
    {
        string val = ReadString(section, name, "");
        if (val == "")
            return defaultValue;

        try
        {
            return Convert.ToUInt16(val);
        }
        catch (FormatException)
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes UShort value to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">UShort value</param>
    public void WriteUShort(string section, string name, ushort value)
    {
        WriteString(section, name, value.ToString());
    }

    /// <summary>
    /// Reads the text content of a section
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="defaultValue">Default value</param>
    /// <returns>Returns the text of the section. If such section doesn't exists, then returns defaultValue</returns>
    public string ReadText(string section, string defaultValue)
    {
        if (section.Length > 0) section = "/" + section;

        XmlNode node = this.doc.DocumentElement.SelectSingleNode("/" + this.rootName + section);

        if (node == null)
        {
            return defaultValue;
        }

        // CDATA is unwrapped from InnerXml by hand: '<![CDATA[a<b]]>' returns 'a<b'. Whitespace is
        // trimmed only on this path; plain text comes from InnerText untrimmed.
        string val = node.InnerXml.Trim();

        if (val.IndexOf("<![CDATA[") == 0)
        {
            val = val.Remove(0, "<![CDATA[".Length);

            // A trailing ']]>' is removed only when it ends the string.
            if (val.LastIndexOf("]]>") == val.Length - "]]>".Length)
                val = val.Remove(val.Length - "]]>".Length, "]]>".Length);

            return val;
        }


        return node.InnerText;
    }

    /// <summary>
    /// Writes text content to section.
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="value">String value</param>
    public void WriteText(string section, string value)
    {
        if (freadonly)
            return;
        XmlNode docNode = this.doc.DocumentElement;
        if (section.Length > 0) section = "/" + section;


        XmlNode secNode;
        try
        {
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }
        catch (Exception)
        {
            createSections(section);
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }

        if (secNode == null)
        {
            createSections(section);
            secNode = docNode.SelectSingleNode("/" + this.rootName + section);
        }

        // Setting InnerText replaces all children, including subsections, with one text node.
        // Markup characters are escaped on save rather than wrapped in CDATA.
        secNode.InnerText = value;

        // Marked as changed even when the text is the same.
        funsavedchanges = true;
    }


    /// <summary>
    /// Writes Object value to Base64 string "section".
    /// </summary>
    /// <param name="section">Section name</param>
    /// <param name="name">Key name</param>
    /// <param name="value">Object</param>
    public void WriteObject(string section, string name, Object value)
    {
        // Only types that ValueBinder allows will read back; for any other type, ReadObject
        // returns its default.
        WriteString(section, name, ObjectToString(value));
    }

}
