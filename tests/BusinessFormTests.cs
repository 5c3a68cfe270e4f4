/*
 * Tests one WinForms dialog against the database and provides Execute, the SQL helper that other
 * test classes use to add and remove rows. The dialog test inserts a uniquely named MenuLevels row
 * with LevelID 1, opens the form on its own STA thread, changes that row's LevelID to 3 in the
 * grid and saves it through the context menu, then reads the saved value back with Execute. The
 * row is deleted in finally, whatever the outcome.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MySqlConnector;
using OPC.AutoWeighingSystem.Business.SystemConfig;
using Xunit;

namespace AutoWeighingSystem.Tests
{
    /// <summary>
    /// WinForms dialogs of the business layer over MariaDB (run under Xvfb).
    /// </summary>
    public class BusinessFormTests
    {
        [Fact]
        public void FactoryConfigSubLoadsMenuLevelsAndSavesAChange()
        {
            // "T" plus 12 hex digits of a new GUID, so the row cannot clash with real menus or
            // with other runs.
            string menu = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Execute("INSERT INTO MenuLevels (MenuName, MenuHeader, LevelID) VALUES (@menu, 'test', 1)", new { menu });
            try
            {
                bool finished = false;
                ExceptionDispatchInfo error = null;
                // On its own thread: a failure shows a modal message box, which must not hold the test.
                var ui = new Thread(() =>
                {
                    try
                    {
                        using (var form = new frm_FactoryConfigSub())
                        {
                            form.FinishModified += () => finished = true;
                            form.Show();
                            var grid = form.Controls.OfType<DataGridView>().Single();
                            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => menu.Equals(r.Cells["MenuName"].Value));
                            Assert.Equal(1, Convert.ToInt32(row.Cells["LevelID"].Value));
                            // Makes the edited cell current, as a user clicking it would, before
                            // its value changes.
                            grid.CurrentCell = row.Cells["LevelID"];
                            row.Cells["LevelID"].Value = 3;
                            grid.ContextMenuStrip.Items[0].PerformClick();
                        }
                    }
                    catch (Exception e)
                    {
                        // Capture keeps the original stack trace, so the exception rethrown on the
                        // test thread after Join points at the form code.
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                });
                // Background, so a thread stuck in a message box cannot keep the test process
                // alive; WinForms controls need an STA thread.
                ui.IsBackground = true;
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                // Join returns false after 15 seconds, which fails the test with this message.
                Assert.True(ui.Join(15000), "the form is held by a message box");
                if (error != null)
                {
                    error.Throw();
                }
                Assert.True(finished);
                Assert.Equal(3, Convert.ToInt32(Execute("SELECT LevelID FROM MenuLevels WHERE MenuName = @menu", new { menu })));
            }
            finally
            {
                Execute("DELETE FROM MenuLevels WHERE MenuName = @menu", new { menu });
            }
        }

        /// <summary>
        /// Runs SQL on the test database; the properties of values are its parameters.
        /// </summary>
        internal static object Execute(string sql, object values)
        {
            // A new connection per call, from the AutoScale connection string, closed by using.
            using (var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["AutoScale"].ConnectionString))
            using (var cmd = new MySqlCommand(sql, conn))
            {
                conn.Open();
                foreach (PropertyInfo property in values.GetType().GetProperties())
                {
                    // Each public property of values becomes a parameter named @ plus its name, so
                    // new { id } binds @id; values must not be null.
                    cmd.Parameters.AddWithValue("@" + property.Name, property.GetValue(values));
                }
                // ExecuteScalar gives the first column of the first row, which is how the SELECT
                // checks read a single value; statements that return no rows give null.
                return cmd.ExecuteScalar();
            }
        }
    }
}
