/*
 * Reads and writes the service certificate kept in the [Cert] table, where each row is keyed by a
 * feature name and a certificate name. It also reads an install flag from the registry.
 * GetOMCertThumbprint shows whether a stored certificate exists, GetOMCertPfxBytes returns its PFX
 * bytes, and SaveOMCert replaces the stored row. Queries go through SqlHelperGeneric, so its
 * connection must be set before any query method runs; ConfigureCertificate does this in
 * InitConnectionString.
 */
using System.Collections.Generic;
using System;
using Midalin.MW.OM.DataAccess;
using System.Data.SqlClient;

namespace OMConfigureCertificateTool
{
    public class CertificateDataProvider
    {
        /// <summary>
        /// Together with CertName this forms the row key. Every query here filters on both values,
        /// so changing either one hides rows saved under the old values from these lookups.
        /// </summary>
        public static string CertFeatureName = "Native AV";
        public static string CertName = "Obsavio RMM Onsite Manager Service";
        public static string GetOMCertThumbprint()
        {
            return OMCommonDataProvider.GetOMCertThumbprint(CertFeatureName, CertName);
        }

        /// <summary>
        /// Returns the CertBinary of the matching row as a byte array, or null when no row matches.
        /// ConfigureCertificate treats null as the cue to create a new certificate.
        /// </summary>
        public static byte[] GetOMCertPfxBytes()
        {
            byte[] pfxBytes = null;

            const string GetOMCertPfxBytesQuery =
@"SELECT [CertBinary] FROM [Cert] WHERE [Feature] = @feature and [CertName] = @certName";

            List<SqlParameter> args = new List<SqlParameter>();
            args.Add(new SqlParameter("@feature", CertFeatureName));
            args.Add(new SqlParameter("@certName", CertName));

            object value = SqlHelperGeneric.ExecuteScalar(
                new ParameterizedQuery(GetOMCertPfxBytesQuery, args.ToArray()));

            if(value != null)
            {
                pfxBytes = (byte[])value;
            }

            return pfxBytes;
        }

        /// <summary>
        /// Deletes the row under the older name and inserts the current one. Any existing row under the
        /// current name is replaced, so a later call does not add a second row.
        /// </summary>
        public static void SaveOMCert(string thumbprint, byte[] pfxBytes)
        {
            DeleteLegacyOMCertPfxFile();
            InsertOMCertPfxFile(thumbprint, pfxBytes);
        }

        public static bool IsOML()
        {
            bool isOML = false;
            try
            {
                // Reads the IsOML value under the install key, after passing the key path through
                // the 64-bit redirection helper.
                string value = LANRITOR.Common.Utils.ReadRegistryValue(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"), 
                    "IsOML");
                // A missing or empty value means false. Otherwise Convert.ToBoolean parses it, so
                // "True" or "false" work in any case, but other text throws and the catch turns
                // that into false.
                if (string.IsNullOrEmpty(value))
                {
                    isOML = false;
                }
                else
                {
                    isOML = Convert.ToBoolean(value);
                }
            }
            catch
            {
                isOML = false;
            }
            return isOML;
        }

        /// <summary>
        /// Removes only the row stored under the older certificate name; the row under the current
        /// CertName is handled in InsertOMCertPfxFile.
        /// </summary>
        private static void DeleteLegacyOMCertPfxFile()
        {
            const string DeleteLegacyOMCertPfxFileQuery = @" DELETE from [Cert] WHERE [Feature] = @feature and [CertName] = @certName";

            List<SqlParameter> args = new List<SqlParameter>();
            args.Add(new SqlParameter("@feature", CertFeatureName));
            args.Add(new SqlParameter("@certName", "MIDALIN Managed Workplace Onsite Manager Service"));

            SqlHelperGeneric.ExecuteNonQuery(
                new ParameterizedQuery(DeleteLegacyOMCertPfxFileQuery, args.ToArray()));
        }

        /// <summary>
        /// Writes one row for the current name with the given thumbprint and PFX bytes. Configure
        /// passes the thumbprint taken from the store import, so the stored value matches the one
        /// bound to the ports.
        /// </summary>
        private static void InsertOMCertPfxFile(string thumbprint, byte[] pfxBytes)
        {
            const string insertOMCertPfxFileQuery =
            @"
                INSERT INTO [Cert]
                    (Feature, CertName, Thumbprint, CertBinary, DateModified)
                VALUES
                    (@feature, @certName, @thumbprint, @certBinary, @dateModified)
            ";

            List<SqlParameter> args = new List<SqlParameter>();
            args.Add(new SqlParameter("@feature", CertFeatureName));
            args.Add(new SqlParameter("@certName", CertName));
            args.Add(new SqlParameter("@thumbprint", thumbprint));
            args.Add(new SqlParameter("@certBinary", pfxBytes));
            // DateModified is recorded in UTC rather than local time.
            args.Add(new SqlParameter("@dateModified", DateTime.UtcNow));

            // SQL Server Compact runs one statement per command, so the current name's row is deleted on its own.
            SqlHelperGeneric.ExecuteNonQuery(new ParameterizedQuery(@"DELETE FROM [Cert] WHERE [Feature] = @feature and [CertName] = @certName",
                new SqlParameter("@feature", CertFeatureName), new SqlParameter("@certName", CertName)));
            SqlHelperGeneric.ExecuteNonQuery(
                new ParameterizedQuery(insertOMCertPfxFileQuery, args.ToArray()));
        }
    }
}
