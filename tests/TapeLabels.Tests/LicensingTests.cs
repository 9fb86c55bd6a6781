/*
 * xUnit tests for the NSLicensing Licensing API, which signs licences and activations with a
 * private key and gives their terms back only when checked against the matching public key. The
 * static constructor makes the key pairs once, and every test shares them. xUnit builds a new
 * instance for each test, so each test gets its own random temporary folder, made in the
 * constructor and deleted in Dispose. Tests save to that folder and then read back into fresh
 * objects, so terms are checked after a full round trip through a file.
 */
using System;
using System.IO;
using System.Security;
using NSLicensing;
using Xunit;

namespace TapeLabels.Tests
{
    public class LicensingTests : IDisposable
    {
        /// <summary>
        /// Static, so the costly key generation runs once for the whole class. otherPublicKey comes
        /// from an unrelated pair and serves as the wrong key.
        /// </summary>
        private static readonly string privateKey, publicKey, otherPublicKey;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        static LicensingTests()
        {
            // Only needed as an out target; the second private key is never used.
            string otherPrivateKey;
            Licensing.CreateKeyPairStrings(out privateKey, out publicKey);
            Licensing.CreateKeyPairStrings(out otherPrivateKey, out otherPublicKey);
        }

        public LicensingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive flag also deletes the saved files; without it Delete throws on a
            // folder that is not empty.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SavedLicenceGivesBackItsTerms()
        {
            DateTime purchase = new DateTime(2026, 12, 1);
            string fileName = Path.Combine(folder, "TapeLabels.lic");
            // Created and saved in one chain, so the read below sees only what the file holds.
            Licensing.CreateLicense(purchase, "TapeLabels", "Ada", "id-1", privateKey).SaveToFile(fileName);

            Licensing.License license = new Licensing.License();
            license.ReadFromFile(fileName);
            // Verifies the signature with the public key before handing back the terms.
            Licensing.LicenseTerms terms = Licensing.GetValidTerms(license, publicKey);
            Assert.Equal("Ada", terms.UserName);
            Assert.Equal("TapeLabels", terms.ProductName);
            Assert.Equal("id-1", terms.Id);
            Assert.Equal(purchase, terms.DateOfPurchase);
        }

        [Fact]
        public void LicenceIsRefusedWithAnotherKeyAlteredTermsOrNoFile()
        {
            Licensing.License license = Licensing.CreateLicense(DateTime.Today, "TapeLabels", "Ada", "id-1", privateKey);
            // A key from another pair must fail with SecurityException rather than return terms.
            Assert.Throws<SecurityException>(() => Licensing.GetValidTerms(license, otherPublicKey));

            Licensing.License other = Licensing.CreateLicense(DateTime.Today, "TapeLabels", "Eve", "id-2", privateKey);
            // Copies the terms of another licence signed by the same key, so the signature no
            // longer matches these terms and must be refused.
            license.LicenseTerms = other.LicenseTerms;
            Assert.Throws<SecurityException>(() => Licensing.GetValidTerms(license, publicKey));

            Assert.Throws<FileNotFoundException>(() => new Licensing.License().ReadFromFile(Path.Combine(folder, "missing.lic")));
        }

        [Fact]
        public void SavedActivationGivesBackItsTermsForItsKeyOnly()
        {
            string fileName = Path.Combine(folder, "activation.txt");
            // Activations use the same sign-then-verify scheme, with their own terms type.
            Licensing.CreateActivation("act-1", "id-1", "https://activation.example/a", privateKey).SaveToFile(fileName);

            Licensing.Activation activation = new Licensing.Activation();
            activation.ReadFromFile(fileName);
            Licensing.ActivationTerms terms = Licensing.GetValidActivationTerms(activation, publicKey);
            Assert.Equal("id-1", terms.LicenseId);
            Assert.Equal("https://activation.example/a", terms.ActivationURL);
            Assert.Throws<SecurityException>(() => Licensing.GetValidActivationTerms(activation, otherPublicKey));
        }

        [Fact]
        public void KeyPairFilesSignAndVerifyALicence()
        {
            string privateFile = Path.Combine(folder, "private.xml");
            string publicFile = Path.Combine(folder, "public.xml");
            // The key files are read back as plain text to show that their contents are the same
            // strings the string-based calls accept.
            Licensing.CreateKeyPairFiles(privateFile, publicFile);

            Licensing.License license = Licensing.CreateLicense(DateTime.Today, "TapeLabels", "Ada", "id-1", File.ReadAllText(privateFile));
            Assert.Equal("Ada", Licensing.GetValidTerms(license, File.ReadAllText(publicFile)).UserName);
        }
    }
}
