using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace Enviropad
{
    // plays the calling program: one form that uses the shared list data and helpers
    static class Program
    {
        [STAThread]
        static void Main()
        {
            globalclass.resetListData();
            DataTable table = globalclass.listData.Tables[0];

            Form form = new Form();
            form.Width = 500;
            form.Height = 400;
            string net = globalclass.net35() ? ".NET 3.5 found" : ".NET 3.5 not found";
            form.Text = "Enviropad example - " + net;

            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            // rows come from the Add button only; a pending new row keeps them from showing under mono
            grid.AllowUserToAddRows = false;
            grid.DataSource = table;

            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Dock = DockStyle.Top;
            panel.Height = 32;
            TextBox nameBox = new TextBox();
            nameBox.Width = 200;
            Button addButton = new Button();
            addButton.Text = "Add";
            Button findButton = new Button();
            findButton.Text = "Find unit";
            findButton.Width = 100;
            panel.Controls.Add(nameBox);
            panel.Controls.Add(addButton);
            panel.Controls.Add(findButton);

            // add a checked name as a row while the form is frozen
            addButton.Click += delegate
            {
                if (!globalclass.checkValidCharacters(nameBox.Text))
                {
                    MessageBox.Show("The name may hold only letters, digits, spaces and - + # _ ( ) @ &", "Invalid name");
                    return;
                }
                using (new FormFreezer(form, form, true))
                {
                    table.Rows.Add(table.Rows.Count + 1, nameBox.Text, 0.0, 0.0, table.Rows.Count);
                }
            };

            // getDevice tells the user itself when no unit is found
            findButton.Click += delegate
            {
                DriveInfo unit = globalclass.getDevice();
                if (unit != null)
                {
                    globalclass.downloadPath = unit.RootDirectory.FullName;
                    form.Text = "Enviropad example - " + net + " - unit at " + globalclass.downloadPath;
                }
            };

            form.Controls.Add(grid);
            form.Controls.Add(panel);
            Application.Run(form);
        }
    }
}
