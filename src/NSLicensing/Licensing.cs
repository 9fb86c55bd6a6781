/*
 * Issues and checks DSA-signed license and activation records. To issue one, a terms object is
 * serialized to XML bytes and signed with a private key. The terms bytes and the signature are
 * each stored as base64 in a License or Activation, which saves to and loads from text as
 * "terms|signature". To check one, both parts are decoded, the signature is verified with the
 * public key, and only then are the terms deserialized. Any failure during this check comes back
 * as a SecurityException. Matching private and public keys are produced as XML strings or written
 * to files.
 */
using System;
using System.Security.Cryptography;

namespace NSLicensing
{
    public class Licensing
    {
        #region dependencies on classes in this namespace or below

        /// <summary>
        /// Holds the base64 of the signed terms bytes and the base64 of their signature, exactly as
        /// CreateLicense produces them.
        /// </summary>
        public class License
        {
            public string LicenseTerms { get; set; }
            public string Signature { get; set; }


            /// <summary>
            /// The base64 alphabet has no '|', so for the values CreateLicense sets, the first '|'
            /// always splits the two parts again.
            /// </summary>
            public override string ToString()
            {
                return LicenseTerms + "|" + Signature;
            }

            /// <summary>
            /// Text with no '|' leaves only one part and throws IndexOutOfRangeException; anything
            /// after a second '|' is dropped. No check is made here: the signature is tested only
            /// by GetValidTerms.
            /// </summary>
            public void FromString(string LicenseString)
            {
                var parts = LicenseString.Split('|');
                LicenseTerms = parts[0];
                Signature = parts[1];
            }

            public void SaveToFile(string filename)
            {
                System.IO.File.WriteAllText(filename, ToString());
            }

            /// <summary>
            /// The existence check throws FileNotFoundException before any read; the contents are
            /// then parsed by FromString.
            /// </summary>
            public void ReadFromFile(string filename)
            {
                if (!System.IO.File.Exists(filename))
                    throw new System.IO.FileNotFoundException();

                var lstr = System.IO.File.ReadAllText(filename);
                FromString(lstr);
            }

        }


        /// <summary>
        /// Same shape and text format as License, carrying activation terms instead of license
        /// terms.
        /// </summary>
        public class Activation
        {
            public string ActivationTerms { get; set; }
            public string Signature { get; set; }


            public override string ToString()
            {
                return ActivationTerms + "|" + Signature;
            }

            /// <summary>
            /// Needs at least one '|', as License.FromString does; the parts are not checked until
            /// GetValidActivationTerms.
            /// </summary>
            public void FromString(string LicenseString)
            {
                var parts = LicenseString.Split('|');
                ActivationTerms = parts[0];
                Signature = parts[1];
            }

            public void SaveToFile(string filename)
            {
                System.IO.File.WriteAllText(filename, ToString());
            }

            public void ReadFromFile(string filename)
            {
                if (!System.IO.File.Exists(filename))
                    throw new System.IO.FileNotFoundException();

                var lstr = System.IO.File.ReadAllText(filename);
                FromString(lstr);
            }
        }

        #endregion

        /// <summary>
        /// Plain values that XmlSerializer writes through the public get/set properties.
        /// </summary>
        [Serializable]
        public class ActivationTerms
        {
            public string Id { get; set; }
            public string LicenseId { get; set; }
            public string ActivationURL { get; set; }


            /// <summary>
            /// The same XML bytes as GetActivationData, encoded as base64.
            /// </summary>
            public string GetActivationString()
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ActivationTerms));
                    xs.Serialize(ms, this);
                    return Convert.ToBase64String(ms.GetBuffer());
                }
            }

            /// <summary>
            /// CreateActivation signs these bytes, so a signature holds only for this exact byte
            /// sequence.
            /// </summary>
            public byte[] GetActivationData()
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ActivationTerms));
                    xs.Serialize(ms, this);
                    return ms.GetBuffer();
                }
            }

            /// <summary>
            /// Reverses the base64 and XML encoding. Bad base64 or bad XML throws here, and any
            /// result that isn't an ActivationTerms raises ApplicationException.
            /// </summary>
            internal static ActivationTerms FromString(string activationTerms)
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(activationTerms)))
                {
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ActivationTerms));
                    var obj = xs.Deserialize(ms);
                    if (obj is ActivationTerms)
                    {
                        return (ActivationTerms)obj;
                    }
                    else
                        throw new ApplicationException("Invalid Type!");
                }
            }
        }


        /// <summary>
        /// Purchase details that CreateLicense serializes and signs.
        /// </summary>
        [Serializable]
        public class LicenseTerms
        {
            public string Id { get; set; }
            public DateTime DateOfPurchase { get; set; }
            public string UserName { get; set; }
            public string ProductName { get; set; }


            /// <summary>
            /// Encodes with BinaryFormatter rather than XmlSerializer; CreateLicense signs
            /// GetLicenseData, not this string.
            /// </summary>
            public string GetLicenseString()
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    bf.Serialize(ms, this);
                    return Convert.ToBase64String(ms.GetBuffer());
                }
            }

            /// <summary>
            /// The XML bytes that CreateLicense signs and that GetValidTerms later verifies.
            /// </summary>
            public byte[] GetLicenseData()
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(LicenseTerms));
                    xs.Serialize(ms, this);
                    return ms.GetBuffer();
                }
            }

            /// <summary>
            /// Expects base64 of LicenseTerms XML, such as the LicenseTerms string of a License
            /// that CreateLicense made.
            /// </summary>
            internal static LicenseTerms FromString(string licenseTerms)
            {
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(Convert.FromBase64String(licenseTerms)))
                {
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(LicenseTerms));
                    var obj = xs.Deserialize(ms);
                    if (obj is LicenseTerms)
                    {
                        return (LicenseTerms)obj;
                    }
                    else
                        throw new ApplicationException("Invalid Type!");
                }
            }
        }


        /// <summary>
        /// privateKey must be DSA key XML that includes the private parameters, such as the first
        /// output of CreateKeyPairStrings. The terms field is base64 of exactly the signed bytes,
        /// so GetValidTerms can verify it after decoding.
        /// </summary>
        public static License CreateLicense(DateTime purchase, string productName, string userName, string id, string privateKey)
        {  
            var lt = new LicenseTerms
            {
                Id = id,
                DateOfPurchase = purchase,
                ProductName = productName,
                UserName = userName,
            };

            // Loading the XML key replaces the key the new provider would otherwise generate for
            // itself.
            DSACryptoServiceProvider provider = getCryptoServiceProvider();
            provider.FromXmlString(privateKey);

            byte[] data = lt.GetLicenseData();
            byte[] signed = provider.SignData(data);

            return new License{ LicenseTerms = Convert.ToBase64String(data),  Signature = Convert.ToBase64String(signed) };
        }


        /// <summary>
        /// Same steps as CreateLicense, applied to activation terms.
        /// </summary>
        public static Activation CreateActivation(string id, string licenseId, string activationURL, string privateKey)
        {
            var at = new ActivationTerms
            {
                Id = id,
                LicenseId = licenseId,
                ActivationURL = activationURL,
            };

            DSACryptoServiceProvider provider = getCryptoServiceProvider();
            provider.FromXmlString(privateKey);

            byte[] data = at.GetActivationData();
            byte[] signed = provider.SignData(data);

            return new Activation { ActivationTerms = Convert.ToBase64String(data), Signature = Convert.ToBase64String(signed) };

        }

        /// <summary>
        /// Both files are written with WriteAllText, which replaces any existing content. The two
        /// keys belong together, because they come from one provider.
        /// </summary>
        public static void CreateKeyPairFiles(string privateKeyXMLFile, string publicKeyXMLFile)
        {
            string privateKeyString;
            string publicKeyString;

            CreateKeyPairStrings(out privateKeyString, out publicKeyString);

            System.IO.File.WriteAllText(privateKeyXMLFile, privateKeyString);
            System.IO.File.WriteAllText(publicKeyXMLFile, publicKeyString);


        }

        /// <summary>
        /// Each call returns a new provider with no key loaded yet; callers set one with
        /// FromXmlString or export the one it generates.
        /// </summary>
        public static DSACryptoServiceProvider getCryptoServiceProvider()
        {
            return new DSACryptoServiceProvider();
        }

        /// <summary>
        /// Both exports come from the same provider, so the public key verifies what the private
        /// key signs. Passing true includes the private parameters; passing false gives the public
        /// part only.
        /// </summary>
        public static void CreateKeyPairStrings(out string privateKeyXML, out string publicKeyXML)
        {
            var provider = getCryptoServiceProvider();
            privateKeyXML = provider.ToXmlString(true);
            publicKeyXML = provider.ToXmlString(false);
        }




        /// <summary>
        /// publicKey may be either XML from CreateKeyPairStrings; the public one is enough for
        /// VerifyData.
        /// </summary>
        public static LicenseTerms GetValidTerms(License license, string publicKey)
        {
            try
            {
                DSACryptoServiceProvider provider = getCryptoServiceProvider();
                provider.FromXmlString(publicKey);

                byte[] data = Convert.FromBase64String(license.LicenseTerms);
                byte[] signed = Convert.FromBase64String(license.Signature);

                // The signature is checked over the decoded bytes before anything is deserialized.
                bool retVal = provider.VerifyData(data, signed);
                if (retVal)
                    return LicenseTerms.FromString(license.LicenseTerms);

                throw new System.Security.SecurityException("Signature Not Verified!");

            }
            catch (Exception)
            {
                // Every failure ends up as this one exception: a null license, bad base64, a
                // malformed key, a deserialization error, and the exception thrown just above.
                throw new System.Security.SecurityException("Signature Not Verified!");
            }
        }

        /// <summary>
        /// Same verify-then-deserialize order as GetValidTerms, with all failures turned into one
        /// SecurityException.
        /// </summary>
        public static ActivationTerms GetValidActivationTerms(Activation activation, string publicKey)
        {
            try
            {
                DSACryptoServiceProvider provider = getCryptoServiceProvider();
                provider.FromXmlString(publicKey);

                byte[] data = Convert.FromBase64String(activation.ActivationTerms);
                byte[] signed = Convert.FromBase64String(activation.Signature);

                bool retVal = provider.VerifyData(data, signed);
                if (retVal)
                    return ActivationTerms.FromString(activation.ActivationTerms);

                throw new System.Security.SecurityException("Signature Not Verified!");

            }
            catch (Exception)
            {
                throw new System.Security.SecurityException("Signature Not Verified!");
            }
        }
    }
}
