/*
 * Handles the app's license: it reports the status of the installed license file, reads the stored
 * key, activates a key online, starts a trial and imports a license file.
 * ValidateLicenseOnlineAsync posts the key and this machine's hash to the API. It turns a positive
 * answer into a license JSON file plus key.txt in the license directory, then reports the status
 * of that file through SelriZoLicense.Validate. ImportLicense reaches the same installed state
 * from a local file, and GetStatus reads it back at any time. Failures of online validation come
 * back as an invalid status rather than as exceptions.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using SelriZo.Shared;

namespace SelriZo.App.Services
{
    public sealed class LicenseService
    {
        /// <summary>
        /// One client is shared by all instances; the request paths used below are relative to the
        /// API base URL.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient
        {
            BaseAddress = new Uri(SelriZoPaths.ApiBaseUrl)
        };

        public SelriZoLicenseStatus GetStatus()
        {
            return SelriZoLicense.Validate();
        }

        public string GetMachineHash()
        {
            return SelriZoLicense.GetMachineHash();
        }

        public string GetStoredLicenseKey()
        {
            try
            {
                string keyPath = Path.Combine(SelriZoPaths.LicenseDirectory, "key.txt");
                // A missing file, an unreadable file or any other error all give an empty string.
                return File.Exists(keyPath) ? File.ReadAllText(keyPath).Trim() : string.Empty;
            }
            catch { return string.Empty; }
        }

        public async Task<SelriZoLicenseStatus> ValidateLicenseOnlineAsync(string key)
        {
            // An empty key is rejected before any network call, so no machine hash is sent for it.
            if (string.IsNullOrWhiteSpace(key))
            {
                return new SelriZoLicenseStatus { IsValid = false, Reason = "License key is empty." };
            }

            string machineId = GetMachineHash();

            try
            {
                var payload = new { key = key, machineId = machineId };
                var content = new StringContent(JsonSerializer.Serialize(payload), Encoding.UTF8, "application/json");
                var response = await _httpClient.PostAsync("api/validate-license", content);
                var responseString = await response.Content.ReadAsStringAsync();

                // An HTTP error is reported with its status code and reason phrase; the response
                // body is not parsed.
                if (!response.IsSuccessStatusCode)
                {
                    string errorMessage = $"Server returned HTTP {(int)response.StatusCode}: {response.ReasonPhrase}";
                    return new SelriZoLicenseStatus { IsValid = false, Reason = errorMessage, MachineHash = machineId };
                }

                using var doc = JsonDocument.Parse(responseString);
                var root = doc.RootElement;

                // Only a boolean true in 'valid' counts as success. A missing field falls to the
                // rejection branch, and a non-boolean value makes GetBoolean throw, which the
                // catch below turns into an API error status.
                if (root.TryGetProperty("valid", out var validProp) && validProp.GetBoolean())
                {
                    string customerName = GetStringOrDefault(root, "customerName", "SelriZo User");
                    string email = GetStringOrDefault(root, "email", "user@vendor.example");
                    string plan = GetStringOrDefault(root, "plan", "Active");
                    string expiresAt = GetStringOrDefault(root, "expiresAt", DateTime.UtcNow.AddYears(100).ToString("o"));
                    string signature = GetStringOrDefault(root, "signature", string.Empty);
                    // A response without a signature is refused, and nothing is written to disk.
                    if (string.IsNullOrWhiteSpace(signature))
                    {
                        return new SelriZoLicenseStatus { IsValid = false, Reason = "Server response missing cryptographic signature.", MachineHash = machineId };
                    }

                    // Create the license JSON on disk matching SelriZo.Shared.SelriZoLicense schema
                    var licenseObj = new
                    {
                        customerName = customerName,
                        email = email,
                        plan = plan,
                        expiresAt = expiresAt,
                        machineId = machineId,
                        signature = signature
                    };

                    string licenseJson = JsonSerializer.Serialize(licenseObj, new JsonSerializerOptions { WriteIndented = true });

                    // The license file is written before key.txt, and the key is stored as given,
                    // without trimming.
                    Directory.CreateDirectory(SelriZoPaths.LicenseDirectory);
                    File.WriteAllText(SelriZoPaths.LicensePath, licenseJson);
                    File.WriteAllText(Path.Combine(SelriZoPaths.LicenseDirectory, "key.txt"), key);

                    // The status is read back from the file just written, so the caller gets what
                    // SelriZoLicense.Validate concludes about it rather than the server's answer
                    // alone.
                    return SelriZoLicense.Validate();
                }
                else
                {
                    string reason = GetStringOrDefault(root, "reason", "Validation failed.");
                    return new SelriZoLicenseStatus { IsValid = false, Reason = reason, MachineHash = machineId };
                }
            }
            catch (Exception ex)
            {
                // Network, JSON and file errors all end here as an invalid status carrying the
                // exception message.
                return new SelriZoLicenseStatus { IsValid = false, Reason = "API Error: " + ex.Message, MachineHash = machineId };
            }
        }

        /// <summary>
        /// Unlike online validation, nothing is caught here: network and JSON parse errors reach
        /// the caller, and a refusal is thrown as an Exception carrying the server's 'error' text.
        /// On success it returns the 'licenseKey' string, or an empty string when that field is
        /// missing or not a string.
        /// </summary>
        public async Task<string> StartTrialAsync(string email)
        {
            string machineId = GetMachineHash();
            var payload = new { email = email, machineId = machineId };
            var content = new StringContent(JsonSerializer.Serialize(payload), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync("api/start-trial", content);
            var responseString = await response.Content.ReadAsStringAsync();

            using var doc = JsonDocument.Parse(responseString);
            var root = doc.RootElement;

            if (response.IsSuccessStatusCode && root.TryGetProperty("success", out var successProp) && successProp.GetBoolean())
            {
                return GetStringOrDefault(root, "licenseKey", string.Empty);
            }
            else
            {
                throw new Exception(GetStringOrDefault(root, "error", "Failed to start trial."));
            }
        }

        /// <summary>
        /// Only a JSON string yields its value; a number, a null or a missing property gives the
        /// fallback, so "plan": 3 gives the fallback.
        /// </summary>
        private static string GetStringOrDefault(JsonElement root, string propertyName, string fallback)
        {
            return root.TryGetProperty(propertyName, out var prop) && prop.ValueKind == JsonValueKind.String
                ? prop.GetString() ?? fallback
                : fallback;
        }

        public SelriZoLicenseStatus ImportLicense(string sourcePath)
        {
            if (string.IsNullOrWhiteSpace(sourcePath))
            {
                throw new ArgumentException("License path is empty.", nameof(sourcePath));
            }

            // The source file is validated where it is, so an invalid file is never copied over
            // the installed license.
            SelriZoLicenseStatus status = SelriZoLicense.Validate(sourcePath);
            if (!status.IsValid)
            {
                throw new InvalidOperationException(status.Reason);
            }

            Directory.CreateDirectory(SelriZoPaths.LicenseDirectory);
            string source = Path.GetFullPath(sourcePath);
            string destination = Path.GetFullPath(SelriZoPaths.LicensePath);
            // Full paths are compared case-insensitively, so importing the already installed file
            // skips copying it onto itself.
            if (!source.Equals(destination, StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(source, destination, overwrite: true);
            }

            // Validates the installed copy, which is the file that later GetStatus calls will
            // read.
            return SelriZoLicense.Validate();
        }
    }
}
