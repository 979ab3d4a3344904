/*
 * Searches the built-in component catalogue by name or synonym, by chemical formula or by CAS
 * registry number, and returns the matches keyed by display text. Each public entry point passes
 * FindMatches a function that yields the strings to test for one component. Only synonym searches
 * strip hyphens and spaces from both the query and the candidates before comparing. A query is
 * tested as an exact case-insensitive string, as a whole-string wildcard pattern when it holds *
 * or ?, or otherwise as a case-insensitive substring.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ThermoFAST.PureFluid
{
    public static class ComponentLookup
    {
        public static Dictionary<string, BuiltinComponent> BySynonym(string lookupText, bool exactMatch = false)
        {
            // The query is normalized here and each candidate is normalized inside FindMatches, so
            // "n-Butane" and "nbutane" compare equal.
            return FindMatches(NormalizeSynonym(lookupText), EnumerateSynonyms, true, exactMatch);
        }

        public static Dictionary<string, BuiltinComponent> ByFormula(string lookupText, bool exactMatch = false)
        {
            return FindMatches(lookupText, component => new[] { component.ChemicalFormula }, false, exactMatch);
        }

        public static Dictionary<string, BuiltinComponent> ByCasRegistryNumber(string lookupText, bool exactMatch = false)
        {
            return FindMatches(lookupText, 
                component => new[] { component.CasRegistryNumber }, false, exactMatch);
        }

        private static Dictionary<string, BuiltinComponent> FindMatches(string lookupText, 
            Func<BuiltinComponent, IEnumerable<string>> candidates, bool matchSynonyms, bool exactMatch)
        {
            var foundComponents = new Dictionary<string, BuiltinComponent>();
            // A null, empty or blank query returns an empty dictionary rather than letting an
            // empty substring match every component.
            if (string.IsNullOrWhiteSpace(lookupText))
            {
                return foundComponents;
            }

            // In exact mode * and ? are compared literally, and no regex is built.
            bool wildcard = !exactMatch && (lookupText.Contains("*") || lookupText.Contains("?"));
            Regex pattern = wildcard ? CreateWildcardRegex(lookupText) : null;

            foreach (BuiltinComponent component in BuiltinComponent.Items)
            {
                foreach (string candidate in candidates(component))
                {
                    if (string.IsNullOrWhiteSpace(candidate))
                    {
                        continue;
                    }
                    string text = matchSynonyms ? NormalizeSynonym(candidate) : candidate;
                    // Exact comparison takes precedence over wildcards; a wildcard pattern must
                    // cover the whole text, while plain text may match anywhere within it,
                    // ignoring case.
                    bool match = exactMatch ? string.Equals(text, lookupText, StringComparison.OrdinalIgnoreCase) :
                        wildcard ? pattern.IsMatch(text) : text.IndexOf(lookupText, StringComparison.OrdinalIgnoreCase) >= 0;
                    if (match)
                    {
                        // Synonym searches use the synonym as the displayed match entry.
                        foundComponents[matchSynonyms ? candidate : component.Name] = component;
                        // Stops at the first matching candidate, so a component is added at most
                        // once per search, under the first name or synonym that matched; a later
                        // component with the same key replaces it.
                        break;
                    }
                }
            }
            return foundComponents;
        }

        private static IEnumerable<string> EnumerateSynonyms(BuiltinComponent component)
        {
            yield return component.Name;
            if (component.Synonyms != null)
            {
                foreach (string synonym in component.Synonyms)
                {
                    yield return synonym;
                }
            }
        }

        private static string NormalizeSynonym(string text)
        {
            // Null becomes an empty string, which the blank check in FindMatches then rejects.
            return text?.Replace("-", "").Replace(" ", "") ?? "";
        }

        private static Regex CreateWildcardRegex(string lookupText)
        {
            // Regex.Escape turns * and ? into \* and \?, which are swapped for .* and .; the
            // anchors force a whole-string match, so "meth*" becomes ^meth.*$ and matches
            // "methane" but not "dimethyl ether".
            return new Regex("^" + Regex.Escape(lookupText).Replace("\\*", ".*").Replace("\\?", ".") + "$",
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }
    }
}
