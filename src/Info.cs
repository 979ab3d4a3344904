namespace ThermoFAST
{
    // Central versioning and presentation information that should be reused across ThermoFAST projects.
    public static class Info
    {
        /// <summary>
        /// The publisher of ThermoFAST.
        /// </summary>
        public static string Publisher => "Halvern Phase Lab, Orchard Hill Institute";

        /// <summary>
        /// The authors to credit when citing ThermoFAST.
        /// </summary>
        public static string Authors => "Doe, J. A., Roe, R., Smith, K. L., & Lane, M. T.";

        /// <summary>
        /// The lead developers of ThermoFAST.
        /// </summary>
        public static string LeadDevelopers => "Dr John A. Doe and Prof. Mary T. Lane";

        /// <summary>
        /// The developers of ThermoFAST.
        /// </summary>
        public static string Contributors => "Richard Roe, Alex Grant, Sam Lee, Jordan Park";

        /// <summary>
        /// The current ThermoFAST version string.
        /// </summary>
        public static string VersionString => "2.4.0-beta.7";

        /// <summary>
        /// The year included in the formal citation.
        /// </summary>
        public static int VersionYear => 2026;

        /// <summary>
        /// The current version together with its release date.
        /// </summary>
        public static string VersionWithDate => VersionString + " (2026-10-29)";

        /// <summary>
        /// The desktop product title.
        /// </summary>
        public static string DesktopTitle => "ThermoFAST Desktop";

        /// <summary>
        /// The desktop title with the current version number.
        /// </summary>
        public static string DesktopTitleWithVersion => DesktopTitle + " [v" + VersionString + "]";

        /// <summary>
        /// The public desktop download URL.
        /// </summary>
        public static string DesktopUrl => "https://www.funder.example/software/thermofast/";

        /// <summary>
        /// The plain-text desktop citation.
        /// </summary>
        public static string DesktopCitation =>
            string.Format("{0} ({1}). {2} (Version {3}) [Computer software]. {4}. Available at: {5}",
                Authors,
                VersionYear,
                DesktopTitle,
                VersionString,
                Publisher,
                DesktopUrl);

        /// <summary>
        /// The HTML desktop citation.
        /// </summary>
        public static string DesktopCitationHtml =>
            string.Format("{0} ({1}). <em> {2} </em> (Version {3}) [Computer software]. {4}. Available at: <a href=\"{5}\">{6}</a>",
                Authors,
                VersionYear,
                DesktopTitle,
                VersionString,
                Publisher,
                DesktopUrl,
                DesktopUrl);

        /// <summary>
        /// The web product title.
        /// </summary>
        public static string WebTitle => "ThermoFAST Web";

        /// <summary>
        /// The public web URL.
        /// </summary>
        public static string WebUrl => "https://web.thermofast.example";

        /// <summary>
        /// The plain-text web citation.
        /// </summary>
        public static string WebCitation =>
            string.Format("{0} ({1}). {2} (Version {3}) [Web application]. {4}. Available at: {5}",
                Authors,
                VersionYear,
                WebTitle,
                VersionString,
                Publisher,
                WebUrl);

        /// <summary>
        /// The HTML web citation.
        /// </summary>
        public static string WebCitationHtml =>
            string.Format("{0} ({1}). <em> {2} </em> (Version {3}) [Web application]. {4}. Available at:  <a href=\"{5}\">{6}</a>",
                Authors,
                VersionYear,
                WebTitle,
                VersionString,
                Publisher,
                WebUrl,
                WebUrl);

        /// <summary>
        /// Shared HTML product description used by Desktop and Web.
        /// </summary>
        public static string ThermoFASTDescriptionHtml =>
            @"
            <p>
                ThermoFAST is a specialized thermodynamic property package engineered for solid-liquid-vapour equilibrium calculations in mixtures relevant to hydrocarbon, CO<sub>2</sub> and hydrogen value chains.
            </p>
            <p><strong>Lead Developers:</strong> " + LeadDevelopers + @"</p>
            <p><strong>Contributors:</strong> " + Contributors + @"</p>
            <p><strong>Current Version:</strong> " + VersionWithDate + @"</p>";

        /// <summary>
        /// Citation-link block shared by Desktop and Web; ``url`` should point to the platform-specific citation page.
        /// </summary>
        public static string CitationDescriptionHtml(string url) =>
            @"
            <p>
                Click <a href=""" + url + @""">here</a> for instructions on how to cite the use of ThermoFAST when preparing a journal article, thesis or professional report.
            </p>";

        /// <summary>
        /// Convenience wrapper: Desktop citation page (opened via the in-app app:// scheme).
        /// </summary>
        public static string CitationDescriptionDesktopHtml => CitationDescriptionHtml("app://citation");

        /// <summary>
        /// Convenience wrapper: Web citation page (opened via the standard controller route).
        /// </summary>
        public static string CitationDescriptionWebHtml => CitationDescriptionHtml("/Home/About");

        /// <summary>
        /// Standard centred heading for the disclaimer block. Shared.
        /// </summary>
        public static string DisclaimerHeaderHtml =>
            "<h4 style=\"text-align:center\">Disclaimer</h4>";

        /// <summary>
        /// Disclaimer body shared by Desktop and Web. Does not include the header, the product
        /// description, or the citation block — those are rendered separately by each consumer.
        /// </summary>
        public static string DisclaimerCommonHtml =>
            @"
            <p>
                <a href=""https://www.funder.example/software/thermofast/"">ThermoFAST</a> is a product of the
                <a href = ""https://lab.orchardhill.example/"" > Halvern Phase Lab</a> at the
                <a href = ""https://www.orchardhill.example/"" > Orchard Hill Institute</a> (OHI), funded initially through the
                <a href = ""https://academy.example/"" > Kestrel Gas Academy</a> and subsequently through the
                <a href = ""https://www.funder.example/"" > Wattle Fuels Consortium</a>. Individual members of the
                <a href = ""https://panel.example/"" > Pipeline Users Panel</a> provided input
                during the development of ThermoFAST in the form of testing and suggestions for the user interface.
            </p>
            <p>
                Each person who uses or refers to ThermoFAST will need to make their own decisions based on consideration of their own
                internal best practices, recommendations, and engineering judgment. OHI does not guarantee the accuracy, completeness,
                or efficacy of this software. Use of the information provided in this software is voluntary, and reliance on it should
                only be undertaken after an independent review of its accuracy, completeness, and efficacy.
            </p>
            <p>
                OHI makes no representation, warranty, or guarantee in connection with this software and hereby expressly disclaims any
                liability or responsibility for loss or damage resulting from its use.
            </p>";

        /// <summary>
        /// Alias for the parameterless GetDisclaimerWebHtml().
        /// </summary>
        public static string DisclaimerWebHtml => GetDisclaimerWebHtml();

        /// <summary>
        /// Assembles the full Web Disclaimer / About page using the shared components.
        /// </summary>
        /// <param name="citationUrl">
        /// Optional override for the citation link target. When omitted, the Web default
        /// (CitationDescriptionWebHtml, i.e. /Home/About) is used. Desktop callers should
        /// pass "app://citation" here.
        /// </param>
        public static string GetDisclaimerWebHtml(string citationUrl = null)
        {
            // A null citationUrl selects the web route. Any other value, including an empty
            // string, is used as the link target as given.
            string citationBlock = citationUrl == null
                ? CitationDescriptionWebHtml
                : CitationDescriptionHtml(citationUrl);

            // The parts are joined in a fixed order: description, citation link, disclaimer
            // heading, then disclaimer body. The description and the citation block are included
            // here because DisclaimerCommonHtml leaves them out.
            return ThermoFASTDescriptionHtml + "\n\n"
                 + citationBlock + "\n"
                 + DisclaimerHeaderHtml + "\n"
                 + DisclaimerCommonHtml;
        }

        /// <summary>
        /// HTML for the acknowledgements section describing ThermoFAST's funding sources and development history.
        /// </summary>
        public static string Acknowledgements =>
            @"This software tool was originally developed by Kim Smith and Mary Lane with support from the
            Bramble Science Fund through the Kestrel Gas Academy, GRANT-ID-PLACEHOLDER.
            Ongoing development is supported by the Wattle Fuels Consortium. We also personally acknowledge Pat Quinn, Chris Vale, Terry Holt
            and Dana Ford for help with the development of ThermoFAST and literature data comparisons.";
    }
}
