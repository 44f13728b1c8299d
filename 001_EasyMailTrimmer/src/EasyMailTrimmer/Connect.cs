/*
 * Carries the commands that Outlook invokes. OnConnection must run first: it sets the thread
 * culture and creates the EmailsTrimmer that TrimEmails and OnBeginShutdown use. If OnConnection
 * fails, that field stays null and those commands raise NullReferenceException. Every command
 * catches all exceptions and shows them through PublicClass.ShowError, so none reaches Outlook.
 */
using System;
using System.Runtime.InteropServices;
using EasyMailTrimmer.BLL;
using EasyMailTrimmer.Common;
using EasyMailTrimmer.UI;
using ZenmeNex.EasyLinkMail.Active;

namespace EasyMailTrimmer
{
    /// <summary>
    /// The add-in class that Outlook loads: it sets the parts going and carries the add-in's commands.
    /// </summary>
    [ComVisible(true), ProgId("EasyMailTrimmer.Connect")]
    public class Connect
    {
        private EmailsTrimmer mEmailsTrimmer;

        public void OnConnection()
        {
            try
            {
                PublicClass.SetCurrentCulture();
                mEmailsTrimmer = new EmailsTrimmer();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        public void TrimEmails()
        {
            try
            {
                // The trimmed-emails folder and the activation state are read again on every trim,
                // so changes made in Options or by activation apply at once.
                mEmailsTrimmer.TrimEmail(PublicClass.GetTrimmedEmailsFolder(), PublicClass.IsActived());
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        public void ShowOptions()
        {
            try
            {
                new frmOptions(true).ShowDialog();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        public void Activate()
        {
            try
            {
                new frmActiveMain(typeof(Connect).Assembly.Location, PublicClass.PRODUCT_EDITION, PublicClass.REG_KEY).ShowDialog();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }

        public void OnBeginShutdown()
        {
            try
            {
                // Stops EmailsTrimmer's background work before Outlook unloads the add-in.
                mEmailsTrimmer.CancelBackgroundWorker();
            }
            catch (Exception ex)
            {
                PublicClass.ShowError(ex);
            }
        }
    }
}
