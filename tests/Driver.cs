using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using M_P_ITEMS_VIEW;
using Xunit;

/// <summary>
/// The SQL Server stand-in on a free loopback port with src/schema.sql, and a window manager, so that
/// the form gets activated and SendKeys reaches it.
/// </summary>
public sealed class Server : IDisposable
{
    readonly Process sql, windowManager;
    public readonly string ConnectionString;

    public Server()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "M_P_ITEMS_VIEW.sln")))
            root = Path.GetDirectoryName(root);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        sql = Process.Start(new ProcessStartInfo("dotnet", string.Format("\"{0}/stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll\" {1} \"{0}/src/schema.sql\"", root, port))
            { UseShellExecute = false, RedirectStandardOutput = true });
        while (!sql.StandardOutput.ReadLine().StartsWith("listening")) { }
        windowManager = Process.Start(new ProcessStartInfo("openbox") { UseShellExecute = false });
        Thread.Sleep(1000);
        ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=HIS;User ID=sa;Password=sa";
    }

    public object Scalar(string sql, params object[] values)
    {
        using (SqlConnection con = new SqlConnection(ConnectionString))
        {
            con.Open();
            SqlCommand command = new SqlCommand(sql, con);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command.ExecuteScalar();
        }
    }

    /// <summary>Saves an item as Save would, with its bands as "IDNO,STARTFEE,ENDFEE,WRITERATE".</summary>
    public void AddItem(string code, string name, string sort, string level, decimal rate, params string[] bands)
    {
        Scalar("exec Pro_AddITEMS @p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13,@p14,@p15",
            code, name, "", "", sort, "次", "常规", 10m, level, "1", rate, bands.Length > 0 ? "1" : "0", "0", "0", "0", "1");
        foreach (string band in bands)
            Scalar("exec Pro_P_ITEMSSEGMENT @p0,@p1,@p2,@p3,@p4", new object[] { code }.Concat(band.Split(',')).ToArray());
    }

    public void Dispose()
    {
        sql.Kill();
        if (!windowManager.HasExited)
            windowManager.Kill();
    }
}

[CollectionDefinition("form")]
public class FormCollection : ICollectionFixture<Server>
{
}

/// <summary>
/// Shows MainForm as its caller does (htParams, an open con), finds its controls by name and answers
/// its message boxes with Answer, keeping their texts in Messages.
/// </summary>
public sealed class Driver : IDisposable
{
    public readonly MainForm Form;
    public readonly List<string> Messages = new List<string>();
    public DialogResult Answer = DialogResult.OK;
    readonly System.Windows.Forms.Timer boxes = new System.Windows.Forms.Timer { Interval = 50 };

    public Driver(Server server, string state, DataRow row = null)
    {
        MainForm.con = new SqlConnection(server.ConnectionString);
        MainForm.con.Open();
        MainForm.htParams = new Hashtable { { "dr", row ?? Row() } };
        if (state != null)
            MainForm.htParams["State"] = state;
        boxes.Tick += delegate
        {
            foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = Answer;
            }
        };
        boxes.Start();
        Form = new MainForm();
        Form.Show();
        Pump();
    }

    /// <summary>The caller's row: 项目编码 … 状态, as ShowMessages reads it.</summary>
    public static DataRow Row(params string[] values)
    {
        DataTable table = new DataTable();
        for (int i = 0; i < 14; i++)
            table.Columns.Add("c" + i);
        DataRow row = table.NewRow();
        for (int i = 0; i < values.Length; i++)
            row[i] = values[i];
        return row;
    }

    public T Get<T>(string name) where T : Control
    {
        return (T)Form.Controls.Find(name, true)[0];
    }

    public void Set(string name, string text)
    {
        Get<Control>(name).Text = text;
    }

    /// <summary>Clicks a button, which takes the focus first, as a mouse click does.</summary>
    public void Click(string name)
    {
        Get<Button>(name).Focus();
        Get<Button>(name).PerformClick();
        Pump();
    }

    public void Keys(string keys)
    {
        Form.Activate();
        Pump();
        SendKeys.SendWait(keys);
        Pump();
    }

    /// <summary>Opens a pick list with its drop-down button.</summary>
    public void Drop(string edit)
    {
        Get<Control>(edit).Controls.OfType<Button>().Single().PerformClick();
        Pump();
    }

    /// <summary>Opens a pick list, filters it on 拼音码 and picks the first row with Enter.</summary>
    public void Pick(string edit, string search, string spell)
    {
        Drop(edit);
        Get<Control>(search).Text = spell;
        Keys("{ENTER}");
    }

    /// <summary>Fills every required field of a flat item, with the first category and level.</summary>
    public void Fill(string code, string name)
    {
        Set("txtITEMCODE", code);
        Set("txtITEMNAME", name);
        Pick("pceITEMSORTNAME", "t_ITEMSORTNAME", "jcf");
        Set("cbeAPPLYSCOPE", "住院");
        Pick("pceITEMSLEVEL", "t_ITEMSLEVEL", "jl");
        Set("txtUNIT", "次");
        Set("txtSPEC", "常规");
        Set("txtLIMITPRICE", "25.5");
    }

    /// <summary>Types a band cell of the grid, as a user would.</summary>
    public void Band(int row, int column, string value)
    {
        DataGridView grid = (DataGridView)Get<Control>("gridControl1").Controls[0];
        grid.Focus();
        grid.CurrentCell = grid[column, row];
        grid.BeginEdit(true);
        grid.EditingControl.Text = value;
        grid.EndEdit();
        Pump();
    }

    /// <summary>
    /// Types keys into the band grid from the first cell of a row, one at a time, as a user would:
    /// SendKeys sends all the keys of one call to the control that has the focus when it is called.
    /// </summary>
    public void TypeBands(int row, string keys)
    {
        DataGridView grid = (DataGridView)Get<Control>("gridControl1").Controls[0];
        grid.Focus();
        grid.CurrentCell = grid[0, row];
        foreach (Match key in Regex.Matches(keys, "{[A-Z]+}|."))
        {
            SendKeys.SendWait(key.Value);
            Application.DoEvents();
        }
        Pump();
    }

    public static void Pump()
    {
        for (int i = 0; i < 20; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    public void Dispose()
    {
        boxes.Stop();
        Form.Dispose();
        MainForm.con.Close();
    }
}
