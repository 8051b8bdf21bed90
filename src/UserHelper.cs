/*
 * Holds one record of sixteen values, fourteen strings and two decimals, as a plain mutable
 * object. Each public property reads and writes its private field directly, with no validation,
 * conversion or change notification. Whatever a caller assigns, including null or empty strings,
 * is stored and returned unchanged.
 */
namespace M_P_ITEMS_VIEW
{
    public class UserHelper
    {
        /// <summary>
        /// Every string field stays null until its property is set, since no constructor fills
        /// them.
        /// </summary>
        private string iTEMCODE;

        private string iTEMNAME;

        private string sPELL;

        private string wBX;

        private string iTEMSORTCODE;

        private string uNIT;

        private string sPEC;

        /// <summary>
        /// Decimal fields start at zero, so a record whose price was never assigned looks the same
        /// as one set to 0.
        /// </summary>
        private decimal lIMITPRICE;

        private string iTEMSLEVEL;

        private string aPPLYSCOPE;

        /// <summary>
        /// No range is enforced, so negative or very large values are kept exactly as given.
        /// </summary>
        private decimal wRITERATE;

        private string hAVINGSEGMENTS;

        /// <summary>
        /// This field is plain text. The class checks no allowed values, so callers comparing it
        /// must agree on exact spelling and case.
        /// </summary>
        private string iSMEDICINE;

        private string sINGLEUSEABLE;

        private string chinaMedi;

        private string sTATE;

        public string ITEMCODE
        {
            get { return this.iTEMCODE; }
            set { this.iTEMCODE = value; }
        }

        public string ITEMNAME
        {
            get { return this.iTEMNAME; }
            set { this.iTEMNAME = value; }
        }

        public string SPELL
        {
            get { return this.sPELL; }
            set { this.sPELL = value; }
        }

        public string WBX
        {
            get { return this.wBX; }
            set { this.wBX = value; }
        }

        public string ITEMSORTCODE
        {
            get { return this.iTEMSORTCODE; }
            set { this.iTEMSORTCODE = value; }
        }

        public string UNIT
        {
            get { return this.uNIT; }
            set { this.uNIT = value; }
        }

        public string SPEC
        {
            get { return this.sPEC; }
            set { this.sPEC = value; }
        }

        public decimal LIMITPRICE
        {
            get { return this.lIMITPRICE; }
            set { this.lIMITPRICE = value; }
        }

        public string ITEMSLEVEL
        {
            get { return this.iTEMSLEVEL; }
            set { this.iTEMSLEVEL = value; }
        }

        public string APPLYSCOPE
        {
            get { return this.aPPLYSCOPE; }
            set { this.aPPLYSCOPE = value; }
        }

        public decimal WRITERATE
        {
            get { return this.wRITERATE; }
            set { this.wRITERATE = value; }
        }

        public string HAVINGSEGMENTS
        {
            get { return this.hAVINGSEGMENTS; }
            set { this.hAVINGSEGMENTS = value; }
        }

        public string ISMEDICINE
        {
            get { return this.iSMEDICINE; }
            set { this.iSMEDICINE = value; }
        }

        public string SINGLEUSEABLE
        {
            get { return this.sINGLEUSEABLE; }
            set { this.sINGLEUSEABLE = value; }
        }

        /// <summary>
        /// This is the only mixed-case property name, so code matching property names
        /// case-sensitively must use ChinaMedi exactly.
        /// </summary>
        public string ChinaMedi
        {
            get { return this.chinaMedi; }
            set { this.chinaMedi = value; }
        }

        public string STATE
        {
            get { return this.sTATE; }
            set { this.sTATE = value; }
        }
    }
}
