using Mosoft.Interop.UniV3.UserConnections;
using System;
using System.Data;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

namespace Mosoft.Timereg.Employee.Category.GUI
{
    /// <summary>
    /// Edits the current employee's categories, the rows of the table EmployeeCategory, in a grid.
    /// </summary>
    public class MainWindow : Window
    {
        IUniClientConnection Connection { get; set; }

        DataGrid Grid = new DataGrid();

        DataTable Table;

        DbDataAdapter Adapter;

        public bool BoolGridEdited { get; private set; }

        public MainWindow(IUniClientConnection connection)
        {
            Connection = connection;
            Title = "Ansattkategorier";
            var saveButton = new Button { Content = "Lagre" };
            saveButton.Click += SaveButton_Click;
            var panel = new DockPanel();
            DockPanel.SetDock(saveButton, Dock.Bottom);
            panel.Children.Add(saveButton);
            panel.Children.Add(Grid);
            Content = panel;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save();
            }
            catch (System.Exception exception)
            {
                MessageBox.Show("Lagre: " + exception.Message);
            }
        }

        public void SetCurrent(int no)
        {
            var table = new DataTable();
            // Employee number 0 means no current employee, so the grid stays empty.
            if (no != 0)
            {
                var dbConnection = Connection.CreateDbConnection();
                var factory = DbProviderFactories.GetFactory(dbConnection);
                var command = dbConnection.CreateCommand();
                command.CommandText = "SELECT EmployeeNo, Category FROM EmployeeCategory WHERE EmployeeNo = @no";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@no";
                parameter.Value = no;
                command.Parameters.Add(parameter);
                Adapter = factory.CreateDataAdapter();
                Adapter.SelectCommand = command;
                // The builder gives the adapter the insert, update and delete commands that Save uses.
                factory.CreateCommandBuilder().DataAdapter = Adapter;
                Adapter.Fill(table);
                table.Columns["EmployeeNo"].DefaultValue = no;
            }
            // Kept until the load succeeds, so a failed load leaves the grid and Save on the same table.
            Table = table;
            Table.ColumnChanged += Edited;
            Table.RowChanged += Edited;
            Table.RowDeleted += Edited;
            Grid.ItemsSource = Table.DefaultView;
            BoolGridEdited = false;
        }

        private void Edited(object sender, EventArgs e)
        {
            BoolGridEdited = true;
        }

        public void Save()
        {
            Grid.CommitEdit(DataGridEditingUnit.Row, true);
            Adapter?.Update(Table);
            BoolGridEdited = false;
        }
    }
}
