using System.IO;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeltaLio.Components.Helpers
{
    /// <summary>
    /// Locates the IDEA StatiCa installation directory.
    ///
    /// Candidate roots, in order:
    ///   1. Registry value "CurrentInstallDir" under SOFTWARE\IDEA StatiCa
    ///      (HKLM and HKCU, 64-bit and 32-bit views), walked up to the
    ///      "IDEA StatiCa" root folder.
    ///   2. Default install roots:
    ///        %ProgramFiles%\IDEA StatiCa
    ///        %ProgramFiles(x86)%\IDEA StatiCa
    /// Within each root the highest "StatiCa X" version folder that holds
    /// a RestApi executable is returned.
    /// </summary>
    public static class IdeaInfoHelper
    {
        /// <summary>
        /// Matched case-insensitively against folder names when walking up from a registry hint.
        /// </summary>
        private const string rootFolderName = "IDEA StatiCa";
        /// <summary>
        /// The trailing space is part of the prefix, so "StatiCa 24.0" matches and "StatiCa24.0"
        /// does not.
        /// </summary>
        private const string versionFolderPrefix = "StatiCa ";
        private const string registrySubKey = @"SOFTWARE\IDEA StatiCa";
        private const string registryInstallDirValue = "CurrentInstallDir";

        /// <summary>
        /// Returns the highest valid version folder from the first candidate root that has one, or
        /// null when none does.
        /// </summary>
        public static string GetIdeaDirFromRegistries()
        {
            //  discover candidate root directories
            foreach (var root in System.Linq.Enumerable.Distinct(EnumerateCandidateRoots(), System.StringComparer.OrdinalIgnoreCase))
            {
                var found = FindHighestVersionedInstall(root);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private static IEnumerable<string> EnumerateCandidateRoots()
        {
            // 1. Registry hints usually point inside a versioned folder (e.g.
            //    "C:\Program Files\IDEA StatiCa\StatiCa 25.1\"). They are
            //    normalised up to the bare root, which is then enumerated.
            foreach (var hint in ReadRegistryInstallDirHints())
            {
                var normalised = WalkUpToRoot(hint);
                if (normalised != null)
                    yield return normalised;
            }

            // 2. Conventional Windows install location(s).
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            if (!string.IsNullOrEmpty(programFiles))
                yield return Path.Combine(programFiles, rootFolderName);

            string programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            if (!string.IsNullOrEmpty(programFilesX86))
                yield return Path.Combine(programFilesX86, rootFolderName);
        }



        private static IEnumerable<string> ReadRegistryInstallDirHints()
        {
            // Tries all four hive and view pairs, machine-wide first, and yields every non-blank
            // value, including duplicates.
            var hives = new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser };
            var views = new[] { RegistryView.Registry64, RegistryView.Registry32 };

            foreach (var hive in hives)
            {
                foreach (var view in views)
                {
                    string value = null;
                    try
                    {
                        // Both keys are disposed at the end of each iteration, even when reading
                        // fails.
                        using var baseKey = RegistryKey.OpenBaseKey(hive, view);
                        using var subKey = baseKey.OpenSubKey(registrySubKey);
                        // A missing subkey or a non-string value gives null and is skipped.
                        value = subKey?.GetValue(registryInstallDirValue) as string;
                    }
                    catch
                    {
                        // Permission or transient I/O issue - skip and continue.
                    }

                    if (!string.IsNullOrWhiteSpace(value))
                        yield return value;
                }
            }
        }

        /// <summary>
        /// Walks up the directory tree from <paramref name="path"/> until we
        /// find a directory whose name matches the IDEA StatiCa root, so we
        /// can normalise registry hints that point at a versioned sub-folder
        /// back to the bare root for enumeration.
        /// </summary>
        private static string WalkUpToRoot(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return null;

            DirectoryInfo dir;
            try
            {
                dir = new DirectoryInfo(path);
            }
            catch
            {
                return null;
            }

            // Stops at the filesystem root, where Parent is null, and returns null if no folder on
            // the way is the root name.
            while (dir != null)
            {
                if (dir.Name.Equals(rootFolderName, StringComparison.OrdinalIgnoreCase))
                    return dir.FullName;

                dir = dir.Parent;
            }

            return null;
        }

        private static string FindHighestVersionedInstall(string rootDir)
        {
            // A missing root is common, as in an absent x86 folder, and gives null instead of an
            // exception.
            if (string.IsNullOrWhiteSpace(rootDir) || !Directory.Exists(rootDir))
                return null;

            DirectoryInfo[] children;
            try
            {
                // Any error while listing folders, such as access denied, treats the root as
                // having no install.
                children = new DirectoryInfo(rootDir).GetDirectories($"{versionFolderPrefix}*");
            }
            catch
            {
                return null;
            }

            // Only treat a directory as a candidate if its RestApi
            // executables are actually present inside it. This prevents a
            // bogus/partial "StatiCa X" folder (a registry hint pointing in
            // the wrong place, a leftover uninstaller remnant, etc.) from
            // hijacking discovery when a valid install lives elsewhere.
            return children
                .Select(d => new { Dir = d, Version = ParseVersionFolderName(d.Name) })
                .Where(x => x.Version != null)
                .Where(x => ContainsRestApiExecutable(x.Dir.FullName))
                .OrderByDescending(x => x.Version)
                .Select(x => x.Dir.FullName)
                .FirstOrDefault();
        }

        /// <summary>
        /// True when at least one REST API executable is found; both are not required.
        /// </summary>
        private static bool ContainsRestApiExecutable(string dir)
        {
            foreach (var exe in RestApiExecutables)
            {
                if (File.Exists(Path.Combine(dir, exe)))
                    return true;
            }
            return false;
        }

        private static Version ParseVersionFolderName(string folderName)
        {
            // folderName like "StatiCa 24.0" -> Version(24,0)
            if (string.IsNullOrWhiteSpace(folderName))
                return null;

            if (!folderName.StartsWith(versionFolderPrefix, StringComparison.OrdinalIgnoreCase))
                return null;

            // The suffix is trimmed, then needs two to four numeric parts; a single number like
            // "StatiCa 24" gives null.
            string first = folderName.Substring(versionFolderPrefix.Length).Trim();

            if (Version.TryParse(first, out var v))
                return v;

            return null;
        }

        /// <summary>
        /// Executables whose presence inside a candidate folder marks it as
        /// a real installation rather than a bogus/partial "StatiCa X"
        /// directory.
        /// </summary>
        private static readonly string[] RestApiExecutables = new[]
        {
            "PrideZa.ConnectionRestApi.exe",
            "PrideZa.RcsRestApi.exe",
        };
    }
}
