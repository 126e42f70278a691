/*
 * Applies pairs of keys and values to a connection project's settings, then outputs the settings
 * tree returned by the API. GetData collects the project, the tree produced by
 * SettingsHelper.ConvertDictionaryToStructure, and the parallel key and value lists.
 * ExecuteApiCall resolves each key against the keys in that tree, converts the values, and sends
 * only the resolved pairs in one UpdateSettingsAsync call. When nothing remains to send, the input
 * tree goes to the output unchanged and no request is made.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi;
using PrideZa.PluginLogger;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class UpdateSettingsWorker : ApiCallWorker<IConnectionApiClient>
    {
        private GH_ConProject project;
        /// <summary>
        /// Expected layout: one branch per setting, with the key as a GH_String at index 0, as
        /// SettingsHelper builds it.
        /// </summary>
        private GH_Structure<IGH_Goo> inputSettingsStructure = new GH_Structure<IGH_Goo>();
        private List<string> keys = new List<string>();
        /// <summary>
        /// Values stay as IGH_Goo so SettingsHelper can unwrap them by type; keys are read directly
        /// as strings.
        /// </summary>
        private List<IGH_Goo> values = new List<IGH_Goo>();
        private GH_Structure<IGH_Goo> outputSettingsStructure = new GH_Structure<IGH_Goo>();
        public static readonly PrideZa.Plugin.IPluginLogger logger = LoggerProvider.GetLogger("VeltaLio.UpdateSettingsWorker");

        public UpdateSettingsWorker(GH_Component component) : base(component)
        {
        }

        public override BaseWorker Duplicate() => new UpdateSettingsWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref project);
            DA.GetDataTree(1, out GH_Structure<IGH_Goo> settingsTree);
            inputSettingsStructure = settingsTree;
            DA.GetDataList(2, keys);
            DA.GetDataList(3, values);

            logger.LogTrace($"UpdateSettingsWorker: Retrieved project '{project?.ProjectId}', settings structure with {inputSettingsStructure?.PathCount ?? 0} paths, {keys.Count} keys, and {values.Count} values from input.");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, project);
            DA.SetDataTree(1, outputSettingsStructure);
            logger.LogTrace($"UpdateSettingsWorker: Set project '{project?.ProjectId}' and updated settings structure with {outputSettingsStructure?.PathCount ?? 0} paths to output.");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            if (project == null)
            {
                logger.LogInformation("UpdateSettingsWorker: No project provided. Cannot update settings.");
                throw new ArgumentNullException("Project cannot be null.");
            }

            // Keys and values pair by index, so lists of unequal length are rejected before
            // anything is sent.
            if (keys.Count != values.Count)
            {
                logger.LogInformation($"UpdateSettingsWorker: Keys count ({keys.Count}) does not match values count ({values.Count}) for project '{project?.ProjectId}'.");
                throw new ArgumentException($"Keys and Values must have the same number of elements. Keys: {keys.Count}, Values: {values.Count}");
            }

            if (!keys.Any())
            {
                logger.LogInformation($"UpdateSettingsWorker: No keys provided for project '{project?.ProjectId}'. Returning original settings.");
                outputSettingsStructure = inputSettingsStructure;
                return;
            }

            logger.LogInformation($"UpdateSettingsWorker: Starting settings update for project '{project?.ProjectId}'. Properties to update: {keys.Count}.");

            // Extract current settings keys from the structure
            var currentSettingsKeys = inputSettingsStructure.Paths.Select(path => inputSettingsStructure[path][0])
                .OfType<GH_String>()
                .Select(ghStr => ghStr.Value)
                .ToList();

            // Build properties dictionary using the provided keys and values
            var propertiesToUpdate = new Dictionary<string, object>();

            // When a key resolves to the same setting as an earlier one, it overwrites that entry
            // in the dictionary, so the last pair wins.
            for (int i = 0; i < keys.Count; i++)
            {
                var keyToUpdate = keys[i];
                var valueToSet = values[i];

                // Find if this key exists in current settings; an exact key wins over a partial one
                var matchingKey = currentSettingsKeys.FirstOrDefault(k => k == keyToUpdate) ?? currentSettingsKeys.FirstOrDefault(k => k.Contains(keyToUpdate));
                // Lookup example: with settings keys "Steel.Gamma0" and "Steel.Gamma1", the key
                // "Steel.Gamma1" matches exactly, while "Gamma" matches "Steel.Gamma0", the first
                // key that contains it. The Contains match is case-sensitive. No match leaves
                // null, and the pair is skipped.
                if (string.IsNullOrWhiteSpace(matchingKey))
                {
                    logger.LogInformation($"UpdateSettingsWorker: Key '{keyToUpdate}' not found in settings for project '{project?.ProjectId}'. Skipping.");
                    continue;
                }

                // Convert GH value to actual value
                var actualValue = SettingsHelper.ConvertFromGrasshopperToValue(valueToSet);
                // A null result from a non-null value means the conversion failed, so the pair is
                // dropped; a null input value passes through and is sent as null.
                if (actualValue == null && valueToSet != null)
                {
                    logger.LogInformation($"UpdateSettingsWorker: Cannot convert value '{valueToSet}' for property '{matchingKey}' in project '{project?.ProjectId}'. Skipping.");
                    continue;
                }

                // Add to properties dictionary using the full key
                propertiesToUpdate[matchingKey] = actualValue;
                logger.LogDebug($"UpdateSettingsWorker: Added setting '{matchingKey}' = '{actualValue}' for project '{project?.ProjectId}'.");
            }

            // If every pair was skipped, no request is made and the input tree is returned as it
            // was.
            if (!propertiesToUpdate.Any())
            {
                logger.LogInformation($"UpdateSettingsWorker: No valid settings to update for project '{project?.ProjectId}' after processing. Returning original settings.");
                outputSettingsStructure = inputSettingsStructure;
                return;
            }

            logger.LogInformation($"UpdateSettingsWorker: Updating {propertiesToUpdate.Count} settings for project '{project?.ProjectId}'. Keys: {string.Join(", ", propertiesToUpdate.Keys)}");

            // Call the API to update settings
            try
            {
                // The API response replaces the output tree entirely, so the output shows the
                // settings as returned rather than the input tree with the edits merged in.
                var updateResult = await client.Settings.UpdateSettingsAsync(project.ProjectId, propertiesToUpdate);

                if (updateResult == null)
                {
                    logger.LogInformation($"UpdateSettingsWorker: Received null response when updating settings for project '{project?.ProjectId}'.");
                    throw new InvalidOperationException("Settings update response is null.");
                }

                // Use the updated settings from the API response
                outputSettingsStructure = SettingsHelper.ConvertDictionaryToStructure(updateResult);

                logger.LogInformation($"UpdateSettingsWorker: Successfully updated settings for project '{project?.ProjectId}'. Response contains {updateResult.Count} settings.");
            }
            catch (Exception ex)
            {
                // Any failure in the try block, including the null-response exception above, is
                // rethrown as an InvalidOperationException that names the project and keeps the
                // original as its inner exception. outputSettingsStructure keeps its previous
                // value.
                logger.LogError($"UpdateSettingsWorker: Failed to update settings for project '{project?.ProjectId}'. Error: {ex.Message}");
                throw new InvalidOperationException($"Failed to update settings for project '{project?.ProjectId}': {ex.Message}", ex);
            }
        }
    }
}
