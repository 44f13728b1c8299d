/*
 * Static helpers that read and write string values under a registry path, look up localized
 * messages and swap in an edition's product name, hash text to MD5 hex, and show exceptions in a
 * modal dialog. GetCurrnetCulture reads its language from the registry path held in
 * GstrActiveRegKey, so callers must assign that path first or the culture stays English (US).
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Reflection;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Threading;
using System.Globalization;
using System.Resources;

namespace ZenmeNex.EasyLinkMail.Active
{
    class Utils
    {
        /// <summary>
        /// Stays empty until a caller assigns a registry path; GetCurrnetCulture reads its Length,
        /// so it must not be set to null.
        /// </summary>
        public static string GstrActiveRegKey = "";

        #region "Utility Methods"
        private const string REG_ITEM_LANGUAGE = "Language";

        public static void ShowError(Exception ex)
        {
            // A null exception is ignored and no dialog is shown.
            if (ex == null) return;
            frmException frmObj = new frmException(ex.Message, ex.StackTrace, MessageBoxIcon.Error, "Error");

            frmObj.ShowDialog();

        }
        internal static string GetStrRegVal(Microsoft.Win32.RegistryKey rootKey, string keyPath, string keyName, string defaultValue)
        {
            try
            {
                RegistryKey key;
                key = rootKey.OpenSubKey(keyPath);

                //'if key is nothing then the registry path doesn't exist and use the default value
                if (key == null) return defaultValue;
                // Disposes the opened key after the read; GetValue returns defaultValue when the
                // name is missing under an existing key.
                using (key)
                {
                    return System.Convert.ToString(key.GetValue(keyName, defaultValue));
                }
            }
            catch
            {
                throw;
            }
        }
        internal static void SetRegVal(Microsoft.Win32.RegistryKey rootKey, string keyPath, string keyName, string keyValue)
        {
            try
            {
                RegistryKey key;
                key = rootKey.OpenSubKey(keyPath, true);

                // CreateSubKey builds any missing part of the path, so writing to a new path still
                // succeeds.
                if (key == null) key = rootKey.CreateSubKey(keyPath);

                using (key)
                {
                    key.SetValue(keyName, keyValue);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Resources
        /// <summary>
        /// Get Current Language Message
        /// </summary>
        internal static string GetMessage(string messageID, string ProductEdition)
        {
            ResourceManager rm;
            rm = new ResourceManager("ZenmeNex.EasyLinkMail.Active.Resources.Resource", Assembly.GetExecutingAssembly());
            string strValue;


            CultureInfo theCurrentCulture = Thread.CurrentThread.CurrentCulture;


            // The lookup uses the current thread culture, not the registry-based culture from
            // GetCurrnetCulture.
            strValue = rm.GetString(messageID, theCurrentCulture);


            string edition = ProductEdition.ToLower();

            // Any casing of "elm" keeps the text unchanged; for an edition such as "Pro", the
            // resource "proProductName" replaces every "EasyLinkMail" in the message.
            if (edition != "elm")
            {
                string strEdition;
                strEdition = rm.GetString(edition + "ProductName", theCurrentCulture);

                strValue = strValue.Replace("EasyLinkMail", strEdition);
            }

            return strValue;

        }
        #endregion

        #region HelperFunction


        internal static string GetMD5(string inputString)
        {


            try
            {
                System.Security.Cryptography.MD5CryptoServiceProvider MD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // Unicode here means UTF-16 little-endian bytes, so the hash differs from one
                // taken over the UTF-8 bytes of the same text.
                System.Text.Encoding encoding = System.Text.Encoding.Unicode;


                byte[] inputBytes = encoding.GetBytes(inputString);
                byte[] bytesHashsBytes = MD5.ComputeHash(inputBytes);

                string myResult = System.BitConverter.ToString(bytesHashsBytes);
                // BitConverter yields "AB-CD-…"; dropping the dashes leaves 32 uppercase hex
                // characters.
                myResult = myResult.Replace("-", "");
                return myResult;
            }
            catch
            {
                // Any failure gives an empty string instead of an exception.
                return "";
            }

        }

        #endregion
        internal static System.Globalization.CultureInfo GetCurrnetCulture()
        {
            string language;

            if (GstrActiveRegKey.Length == 0)
            {
                language = "en-us";
            }
            else
            {
                // Falls back to "en-us" when the key path or its Language value is missing.
                language = GetStrRegVal(Microsoft.Win32.Registry.CurrentUser, GstrActiveRegKey, REG_ITEM_LANGUAGE, "en-us");
            }

            return new System.Globalization.CultureInfo(language);
        }
    }
}
