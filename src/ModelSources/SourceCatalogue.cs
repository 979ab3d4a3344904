/*
 * Looks up model source records by key, asking the native library the first time a key is
 * requested and caching each successful result for the process lifetime. Keys are trimmed and then
 * compared ignoring case, so " abc " and "ABC" share one cache entry. Failed lookups are not
 * cached and are retried on the next call.
 */
using System;
using System.Collections.Concurrent;

namespace ThermoFAST.ModelSources
{
    public static class SourceCatalogue
    {
        private static readonly ConcurrentDictionary<string, ModelSource> sources =
            new ConcurrentDictionary<string, ModelSource>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns null when no valid source records exist for the supplied key.
        /// </summary>
        public static ModelSource Find(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }

            key = key.Trim();
            // A longer key cannot fit the fixed-length buffer passed to the native lookup, so it
            // is rejected without a call.
            if (key.Length > Dll.Constant.TF_LEN_KEY)
            {
                return null;
            }

            if (sources.TryGetValue(key, out ModelSource cachedSource))
            {
                return cachedSource;
            }

            using (DllOperation.Enter())
            {
                int referenceId = 0;
                int returnCode = 0;
                // Two native calls are needed: the first maps the key to a numeric reference id,
                // and the second fills fixed-size buffers with that reference's fields.
                Dll.Subroutine.tf_lookup_src_id_c(Dll.Utility.StringToAsciiByteArray(key, Dll.Constant.TF_LEN_KEY), ref referenceId, ref returnCode);
                if (returnCode != 0)
                {
                    return null;
                }

                var referenceKey = new byte[Dll.Constant.TF_LEN_KEY];
                var citation = new byte[Dll.Constant.TF_LEN_CITATION];
                var url = new byte[256];
                var jessId = new byte[32];
                Dll.Subroutine.tf_get_ref_info_c(ref referenceId, referenceKey, citation, url, jessId, ref returnCode);
                if (returnCode != 0)
                {
                    return null;
                }

                var source = new ModelSource(
                    Dll.Utility.Utf8ByteArrayToString(referenceKey),
                    Dll.Utility.Utf8ByteArrayToString(citation),
                    Dll.Utility.Utf8ByteArrayToString(url),
                    Dll.Utility.Utf8ByteArrayToString(jessId));

                // If another thread cached the same key in the meantime, GetOrAdd returns the
                // record stored first, so every caller shares one instance.
                return sources.GetOrAdd(key, source);
            }
        }
    }
}
