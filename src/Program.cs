/*
 * Opens one SQL Server connection from the HIS connection string and keeps it open in
 * MainForm.con. Takes the first argument as the State parameter and loads the item whose ITEMCODE
 * is the second argument into a DataRow under "dr". It creates and runs MainForm only after both
 * shared fields are filled.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace M_P_ITEMS_VIEW
{
    static class Program
    {
        /// <summary>
        /// The caller's row, columns 0-13 as ShowMessages reads them, written the way SetITEMS writes them.
        /// </summary>
        const string ItemSql = "select i.ITEMCODE as 项目编码,i.ITEMNAME as 项目名称,s.ITEMSORTNAME as 类别名称,i.UNIT as 单位,i.SPEC as 规格,"
            + "CAST(i.LIMITPRICE as varchar) as 限价,d.NAME as 项目级别,"
            + "case i.APPLYSCOPE when '1' then '门诊' when '2' then '住院' else '全部' end as 适用范围,"
            + "CAST(i.WRITERATE as varchar) as 纳入补偿范围比例,"
            + "case i.HAVINGSEGMENTS when '1' then '是' else '否' end as 是否分段补偿,"
            + "case i.ISMEDICINE when '1' then '是' else '否' end as 是否是药,"
            + "case i.SINGLEUSEABLE when '1' then '是' else '否' end as 单味使用是否报销,"
            + "case i.ChinaMedi when '1' then '是' else '否' end as 中医适宜项目,"
            + "case i.STATE when '1' then '有效' end as 状态 "
            + "from P_ITEMS i left join P_ITEMSORT s on s.ITEMSORTCODE = i.ITEMSORTCODE "
            + "left join P_DATADICTIONARYLIST d on d.DICTIONARYCODE = '1002' and d.NO = i.ITEMSLEVEL where i.ITEMCODE = @code";

        /// <summary>
        /// No argument: the form waits for 新增; 1: add; 2 ITEMCODE: edit; 3 ITEMCODE: browse.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A missing HIS entry makes the indexer return null, so this line throws before any
            // window appears.
            MainForm.con = new SqlConnection(ConfigurationManager.ConnectionStrings["HIS"].ConnectionString);
            MainForm.con.Open();
            MainForm.htParams = new Hashtable();
            if (args.Length > 0)
            {
                MainForm.htParams["State"] = args[0];
            }
            DataTable items = new DataTable();
            SqlDataAdapter adapter = new SqlDataAdapter(ItemSql, MainForm.con);
            // With fewer than two arguments the code is "", so the table stays empty unless some
            // item has an empty code.
            adapter.SelectCommand.Parameters.AddWithValue("@code", args.Length > 1 ? args[1] : "");
            adapter.Fill(items);
            // An empty result gives a new detached row with every query column DBNull, never added
            // to items; args {"3","X1"} with no item X1 still hands the form a row.
            MainForm.htParams["dr"] = items.Rows.Count > 0 ? items.Rows[0] : items.NewRow();
            Application.Run(new MainForm());
        }
    }
}
