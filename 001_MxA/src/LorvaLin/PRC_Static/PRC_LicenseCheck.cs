/*
 * Works out the current license status and keeps it, together with user name, message and date, in
 * static properties that other code reads. An embedding limit that has passed makes the check
 * report expired at once. Otherwise a status set within the last six hours, per
 * PRC_LastChecked.time, is returned unchanged. After that, license data is loaded, verified with
 * AuxMethods.PRC_VerifyLicenseData, and its status string is mapped to member, trial or expired;
 * failed verification or missing data also give expired. Each of these later outcomes sends
 * feedback through LicensingMethods.PRC_LicenseFeedback and resets the check time.
 */
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using System;
using System.IO;

namespace LorvaLin.PRC_Static
{
    public class PRC_LicenseCheck
    {
        public static PRC_LicenseStatus licensestatus { get; private set; }
        public static string usermessage { get; set; }
        /// <summary>
        /// The default DateTime value means no embedding limit is in force.
        /// </summary>
        static DateTime embedlimit = new DateTime();
        public static string username { get; set; }
        public static string licensedatapath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LorvaLin", "license.json");
        public static string licensedate { get; set; }
        public static PRC_LicenseStatus CheckLicense
        {
            get
            {
                if (embedlimit != new DateTime()) //an embedding limit expiration date is set
                {
                    // A negative CompareTo means the limit lies before now. This return skips the
                    // cache and does not update the last-check time or send feedback.
                    if (embedlimit.CompareTo(DateTime.Now) < 0)
                    {
                        licensedate = embedlimit.ToShortDateString();
                        licensestatus = PRC_LicenseStatus.error_license_expired;
                        return licensestatus;
                    }
                }

                DateTime now = DateTime.Now;
                // With the initial last-check time the elapsed span is very large, so the first
                // call always goes on to read license data.
                var passedtime = now.Subtract(PRC_LastChecked.time);

                if (passedtime.TotalHours < 6)//within six hours of the last check the last license status is used
                {
                    return licensestatus;
                }

                // Data is loaded when the file exists or when the path string itself begins with
                // '{'.
                if (File.Exists(licensedatapath) || licensedatapath[0].Equals('{') )
                {
                    var licensedata = LicensingMethods.PRC_GetLicenseData(licensedatapath);// we have to check again!

                    string user = "";
                    string userMessage = "";
                    string status = "";
                    string verifyData = "";
                    string date = "";

                    licensedata.TryGetValue("username", out user);
                    licensedata.TryGetValue("usermessage", out userMessage);
                    licensedata.TryGetValue("licensestatus", out status);
                    licensedata.TryGetValue("licensedate", out date);

                    licensedata.TryGetValue("verify", out verifyData);
                    // The date is copied before verification, so it changes even when verification
                    // fails.
                    licensedate = date;

                    // Only user, message, status and the verify field are checked; the date is not
                    // part of verification.
                    if (AuxMethods.PRC_VerifyLicenseData(user, userMessage, status, verifyData))
                    {
                        username = user;
                        usermessage = userMessage;
                        // Resetting the time opens a new six-hour window in which the status set
                        // below is returned without rereading the data.
                        PRC_LastChecked.time = DateTime.Now;

                        string stat = status;
                        switch (stat)
                        {
                            case "member": //license checked out of the server
                                LicensingMethods.PRC_LicenseFeedback(user);
                                licensestatus = PRC_LicenseStatus.member;
                                return licensestatus;
                            case "trial": //license checked out of the server but is the trial one
                                LicensingMethods.PRC_LicenseFeedback("TRIAL");
                                licensestatus = PRC_LicenseStatus.trial;
                                return licensestatus;
                            case "expired": //license checked out of the server but it is expired
                                LicensingMethods.PRC_LicenseFeedback(user + " EXPIRED");
                                licensestatus = PRC_LicenseStatus.error_license_expired;
                                return licensestatus;
                            // Any status string other than the three known ones is treated like
                            // "expired".
                            default:
                                LicensingMethods.PRC_LicenseFeedback(user + " EXPIRED");
                                licensestatus = PRC_LicenseStatus.error_license_expired;
                                return licensestatus;
                        }
                    }
                    else
                    {
                        // On failed verification the stored user name and message are replaced
                        // with error text. The feedback still uses the unverified user value.
                        username = "ERROR: LANDALIA|prc license could not be validated";
                        usermessage = "Please contact support@vendor.example";
                        PRC_LastChecked.time = DateTime.Now;
                        LicensingMethods.PRC_LicenseFeedback(user + " INVALID");
                        licensestatus = PRC_LicenseStatus.error_license_expired;
                        return licensestatus;
                    }
                }

                // Reached only when no license data source was found. A fixed placeholder date and
                // error text are stored, and the feedback is built from that error user name.
                licensedate = "23.01.1986";
                username = "ERROR: License Not Found";
                usermessage = "Please contact support@vendor.example";

                PRC_LastChecked.time = DateTime.Now;

                LicensingMethods.PRC_LicenseFeedback(username + " NOLICENSE");
                licensestatus = PRC_LicenseStatus.error_license_expired;
                return licensestatus;
            }
        }
    }
}
