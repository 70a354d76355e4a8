using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SelriZo.Shared
{
    /// <summary>
    /// INACTIVE means no licence file was found. INVALID covers a file that cannot be read, that
    /// lacks machineId, expiresAt or signature, or whose expiry cannot be parsed.
    /// </summary>
    public enum SelriZoLicenseState
    {
        INACTIVE,
        VALID,
        INVALID,
        MACHINE_MISMATCH,
        EXPIRED,
        SIGNATURE_INVALID
    }

    public sealed class SelriZoLicenseStatus
    {
        public SelriZoLicenseStatus()
        {
        }

        public SelriZoLicenseStatus(SelriZoLicenseState state, string reason, string machineHash)
        {
            State = state;
            // IsValid follows State only when it is set through this constructor. The setters
            // leave the two independent.
            IsValid = state == SelriZoLicenseState.VALID;
            Reason = reason ?? string.Empty;
            MachineHash = machineHash ?? string.Empty;
        }

        public SelriZoLicenseState State { get; set; }
        public bool IsValid { get; set; }
        public string Reason { get; set; } = string.Empty;
        public string MachineHash { get; set; } = string.Empty;
        public string CustomerName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Plan { get; set; } = string.Empty;

        /// <summary>The licence's expiresAt as written (ISO 8601, UTC).</summary>
        public string ExpiresUtc { get; set; } = string.Empty;
    }

    /// <summary>
    /// Offline check of the signed licence file that LicenseService writes
    /// ({customerName, email, plan, expiresAt, machineId, signature}): valid only when it is
    /// bound to this machine, not expired, and its RSA-SHA256 signature verifies against the vendor's public key.
    /// </summary>
    public static class SelriZoLicense
    {
        /// <summary>
        /// The vendor's RSA public key (XML form). It is not part of this repository, so every
        /// licence file is refused until the vendor's build puts it here.
        /// </summary>
        private const string VendorPublicKeyXml = "";

        public static SelriZoLicenseStatus Validate()
        {
            return Validate(SelriZoPaths.LicensePath);
        }

        public static SelriZoLicenseStatus Validate(string path)
        {
            // The hash is computed before any check, so every status carries it, including the one
            // for a missing file.
            string machineHash = GetMachineHash();
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                return new SelriZoLicenseStatus(SelriZoLicenseState.INACTIVE, "No license file found at " + path + ".", machineHash);
            }

            string json;
            try
            {
                json = SharedFileReader.ReadAllText(path);
            }
            catch (Exception ex)
            {
                return new SelriZoLicenseStatus(SelriZoLicenseState.INVALID, "License file cannot be read: " + ex.Message, machineHash);
            }

            string customerName = TradeMessageJson.GetString(json, "customerName");
            string email = TradeMessageJson.GetString(json, "email");
            string plan = TradeMessageJson.GetString(json, "plan");
            string expiresAt = TradeMessageJson.GetString(json, "expiresAt");
            string machineId = TradeMessageJson.GetString(json, "machineId");
            string signature = TradeMessageJson.GetString(json, "signature");

            SelriZoLicenseStatus status;
            DateTime expiresUtc;
            // The checks run in this order and the first one that fails decides the state. The
            // signature is checked last, so a foreign or expired licence reports MACHINE_MISMATCH
            // or EXPIRED whether or not its signature holds.
            if (string.IsNullOrWhiteSpace(machineId) || string.IsNullOrWhiteSpace(expiresAt) || string.IsNullOrWhiteSpace(signature))
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.INVALID, "License file is incomplete (machineId, expiresAt and signature are required).", machineHash);
            }
            else if (!string.Equals(machineId.Trim(), machineHash, StringComparison.OrdinalIgnoreCase))
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.MACHINE_MISMATCH, "License is bound to another machine.", machineHash);
            }
            else if (!DateTime.TryParse(expiresAt, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out expiresUtc))
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.INVALID, "License expiry date is not readable.", machineHash);
            }
            else if (expiresUtc <= DateTime.UtcNow)
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.EXPIRED, "License expired on " + expiresUtc.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " UTC.", machineHash);
            }
            else if (!VerifySignature(SignedPayload(customerName, email, plan, expiresAt, machineId), signature, out string signatureError))
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.SIGNATURE_INVALID, signatureError, machineHash);
            }
            else
            {
                status = new SelriZoLicenseStatus(SelriZoLicenseState.VALID,
                    "Valid until " + expiresUtc.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".", machineHash);
            }

            // The fields are copied onto every status, whether or not it is valid.
            status.CustomerName = customerName;
            status.Email = email;
            status.Plan = plan;
            // This keeps the raw string, not the parsed UTC date.
            status.ExpiresUtc = expiresAt;
            return status;
        }

        /// <summary>SHA-256 (hex) of this machine's and user's names: what a licence is bound to.</summary>
        public static string GetMachineHash()
        {
            using (SHA256 sha = SHA256.Create())
            {
                // Changing the prefix, the separators or the encoding changes every hash and
                // unbinds existing licences. The result is 64 uppercase hex characters.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes("SelriZo|" + Environment.MachineName + "|" + Environment.UserName));
                StringBuilder sb = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }

                return sb.ToString();
            }
        }

        private static string SignedPayload(string customerName, string email, string plan, string expiresAt, string machineId)
        {
            // The field order and the '|' separator must match what the signer used, or no
            // signature verifies.
            return customerName + "|" + email + "|" + plan + "|" + expiresAt + "|" + machineId;
        }

        private static bool VerifySignature(string payload, string signature, out string error)
        {
            error = string.Empty;
            if (string.IsNullOrEmpty(VendorPublicKeyXml))
            {
                error = "License signature cannot be verified: this build has no vendor public key.";
                return false;
            }

            try
            {
                using (RSA rsa = RSA.Create())
                {
                    rsa.FromXmlString(VendorPublicKeyXml);
                    if (rsa.VerifyData(Encoding.UTF8.GetBytes(payload), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                    {
                        return true;
                    }
                }
            }
            catch (FormatException)
            {
            }
            catch (CryptographicException)
            {
            }

            error = "License signature is not valid.";
            return false;
        }
    }
}
