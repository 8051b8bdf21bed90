/*
 * Holds one record of an item code, an integer id, two decimal fee values and an integer rate,
 * each stored in a private field behind a plain get/set property with no validation.
 */
namespace M_P_ITEMS_VIEW
{
    public class ITEMSSEGMENT
    {
        string iTEMCODE;

        public string ITEMCODE
        {
            get { return iTEMCODE; }
            set { iTEMCODE = value; }
        }
        int iDNO;

        public int IDNO
        {
            get { return iDNO; }
            set { iDNO = value; }
        }
        decimal sTARTFEE;

        /// <summary>
        /// No check ties STARTFEE to ENDFEE, so either may be larger.
        /// </summary>
        public decimal STARTFEE
        {
            get { return sTARTFEE; }
            set { sTARTFEE = value; }
        }
        decimal eNDFEE;

        public decimal ENDFEE
        {
            get { return eNDFEE; }
            set { eNDFEE = value; }
        }
        int wRITERATE;

        public int WRITERATE
        {
            get { return wRITERATE; }
            set { wRITERATE = value; }
        }
    }
}
