/*
 * Shows a strip of three buttons below an actions grid and acts on the grid's current row for the
 * owning SigForm. The constructor sets localized tooltips, then enables or disables all three
 * buttons from one permission flag on the current user. Edit opens a card for the form's button
 * letter. Open asks which record to use, builds a select on the Actions table, runs it and reloads
 * the grid. Delete runs a stored procedure for the selected action code and reloads the grid. Edit
 * and Open read the button letter from the SigForm's data row and do nothing when it is blank.
 */
using DevComponents.DotNetBar;
using MercatorApi;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// ToolboxItem(false) keeps this control out of the designer toolbox, since it needs a SigForm
    /// and an Actions instance to be built.
    /// </summary>
    [ToolboxItem( false )]
    public class ActionsBottomPanel : UserControl
    {
        /// <summary>
        /// Owner form that supplies the data row, the letter-column prefix and the module used in
        /// every query.
        /// </summary>
        private SigForm _sigForm;
        /// <summary>
        /// Grid host: its _grid current row gives the action codes, and its RefreshContent is
        /// called after a successful Open or Delete.
        /// </summary>
        private Actions _actions;
        private IContainer components;
        private ButtonX button_edit;
        private ButtonX button_open;
        private ButtonX button_delete;

        public ActionsBottomPanel( SigForm sigForm, Actions actions )
        {
            _sigForm = sigForm;
            _actions = actions;
            // Must run before the tooltip and Enabled assignments below, because the buttons are
            // created inside InitializeComponent.
            InitializeComponent();
            BackColor = Globals.FormBackColorValue;
            // Iif_langue picks one of the given texts according to Globals.Langue.
            button_edit.Tooltip = _Divers.Iif_langue( Globals.Langue, "Editer l'action sélectionnée", "Edit the selected action", "Edit the selected action" );
            button_open.Tooltip = _Divers.Iif_langue( Globals.Langue, "Ouvrir l'action sélectionnée", "Open the selected action", "Open the selected action" );
            button_delete.Tooltip = _Divers.Iif_langue( Globals.Langue, "Supprimer l'action sélectionnée", "Delete the selected action", "Delete the selected action" );
            // Permission column name is "Actions" + Api.Left(module name, 5) + "_mod"; taking
            // Api.Left as the leading five characters, a module named Clients would read
            // ActionsClien_mod.
            bool enabled = Convert.ToBoolean( Globals.CurrentUser[ "Actions" + Api.Left( _sigForm.Sig.Module.ToString(), 5 ) + "_mod" ] );
            button_edit.Enabled = enabled;
            button_open.Enabled = enabled;
            button_delete.Enabled = enabled;
        }

        private void button_edit_Click( object sender , EventArgs e )
        {
            // Letter column is Letter1 + "tp_btn"; the value is right-padded to 10 characters, so
            // "A" becomes "A" followed by nine spaces before it reaches OpenCard, while the blank
            // test trims it.
            string button_letter = _sigForm.DataSourceRow[ _sigForm.SigData.Letter1 + "tp_btn" ].ToString().PadRight( 10 );
            if ( button_letter.Trim() == "" )
            {
                return;
            }
            Globals.MainInstance.OpenCard( _sigForm.SigData.Module , button_letter );
        }

        private void button_open_Click( object sender , EventArgs e )
        {
            // Trimmed only for the blank test; the query parameters below bind the untrimmed row
            // value.
            string button_letter = _sigForm.DataSourceRow[ _sigForm.SigData.Letter1 + "tp_btn" ].ToString().Trim();
            if ( button_letter == "" )
            {
                return;
            }
            // Without a selected row there is no cd_action or cd_file_link to read.
            if ( _actions._grid.CurrentRow == null )
            {
                return;
            }
            // answer 1 means the action itself (cd_action), 2 means the linked record
            // (cd_file_link), 3 means cancel; answered records whether the three-button choice was
            // shown.
            int answer = 0;
            bool answered = false;
            // The choice is offered only when the grid has a cd_file_link column and the current
            // row holds a non-null, non-empty value there.
            if ( _actions._grid.Columns.Contains( "cd_file_link" ) )
            {
                if ( _actions._grid.CurrentRow.Cells[ "cd_file_link" ].Value != DBNull.Value )
                {
                    if ( _actions._grid.CurrentRow.Cells[ "cd_file_link" ].Value.ToString() != "" )
                    {
                        answer = Dialogs.Answer3Buttons( _Divers.Iif_langue( Globals.Langue , "Que souhaitez-vous ouvrir ?" , "What do you want to open?" , "Que souhaitez-vous ouvrir?" )
                        , _Divers.Iif_langue( Globals.Langue , "L'action" , "Action" , "Action" ) , _Divers.Iif_langue( Globals.Langue , "La table sélectionnée" , "Selected table" , "Tabla seleccionada" ) , Api.Iif_langue( Globals.Langue , 1 ) );
                        if ( answer == 3 )
                        {
                            return; // Annuler
                        }
                        answered = true;
                    }
                }
            }
            // Without the three-button choice, a yes/no confirmation stands in and, if accepted,
            // forces answer 1.
            if ( !answered )
            {
                if ( !Dialogs.AnswerYesNo( _Divers.Iif_langue( Globals.Langue , "Confirmez-vous l'ouverture de l'action ?" , "Do you confirm opening the action?" , "¿Confirmas la apertura de la acción?" ) ) )
                {
                    return;
                }
                answer = 1;
            }

            string sql = null;

            // For answer 1, the query that includes Script is chosen only when the field list has
            // Id, Forms and Status, VersionNumber is at least 860, the stored Status is true and
            // the user picks button 1 in the warning; every other path uses the fallback without
            // Script.
            if ( answer == 1 )
            {
                if ( Globals.EngineCrmInstance.FieldListActions.ContainsKey( "Id" ) )
                {
                    if ( Globals.EngineCrmInstance.FieldListActions.ContainsKey( "Forms" ) )
                    {
                        if ( Globals.EngineCrmInstance.FieldListActions.ContainsKey( "Status" ) )
                        {
                            if ( Globals.VersionNumber >= 860 )
                            {
                                // A null result from Zselect stops the handler with no grid
                                // reload.
                                DataSet dataSetInvalid = Api.Zselect( Globals.RepDataValue , "select Status from Actions where Cd = @Cd and Module = @Module and Letter = @Letter" , new MercatorSqlParam( "@Cd" , _actions._grid.CurrentRow.Cells[ "cd_action" ].Value , SqlDbType.Char ) , new MercatorSqlParam( "@Module" , _sigForm.SigData.Module , SqlDbType.Char ) , new MercatorSqlParam( "@Letter" , _sigForm.DataSourceRow[ _sigForm.SigData.Letter1 + "tp_btn" ] , SqlDbType.Char ) );
                                if ( dataSetInvalid == null )
                                {
                                    return;
                                }
                                // Reads the first column of the first row, so the handler expects
                                // the lookup to return a row.
                                if ( Convert.ToBoolean( dataSetInvalid.Tables[ 0 ].Rows[ 0 ][ 0 ] ) )
                                {
                                    // Response 3 cancels, 1 keeps the query with Script, and any
                                    // other value leaves sql null so the fallback query is used.
                                    int response = Dialogs.Answer3Buttons( _Divers.Iif_langue( Globals.Langue , "Cette action a été marquée comme invalide." + Environment.NewLine + "Cela signifie que cette action pourrait ne pas être à jour et donc avoir des répercussions inattendues." + Environment.NewLine + "Confirmez-vous que vous souhaitez ouvrir cette action ?" , "This action has been marked as invalid." + Environment.NewLine + "This means that this action might not be up to date and therefore have unexpected repercussions." + Environment.NewLine + "Do you confirm you want to open this action ?" , "Esta acción ha sido marcada como inválida." + Environment.NewLine + "Esto significa que esta acción puede no estar actualizada y, por lo tanto, tener repercusiones inesperadas." + Environment.NewLine + "¿Confirma que desea abrir esta acción?" ) , Api.Iif_langue( Globals.Langue , 2 ) , Api.Iif_langue( Globals.Langue , 3 ) , Api.Iif_langue( Globals.Langue , 1 ) );
                                    if ( response == 3 )
                                    {
                                        return; // Annuler
                                    }
                                    else if ( response == 1 )
                                    {
                                        sql = "select Id, Forms, Script, cd_page, cd_list, cd_btn FROM Actions WHERE Cd = @Cd AND Module = @Module AND Letter = @Letter";
                                    }
                                }
                            }
                        }
                    }
                }
                if ( sql == null )
                {
                    sql = "select Id, Forms , cd_page, cd_list, cd_btn  FROM Actions WHERE Cd = @Cd AND Module = @Module AND Letter = @Letter";
                }
            }
            else
            {
                // Linked-record path: selects Id, Forms and Script, with @Cd bound to cd_file_link
                // below.
                sql = "select Id, Forms , Script FROM Actions WHERE Cd = @Cd AND Module = @Module AND Letter = @Letter";
            }

            using ( MercatorSqlConnection mercatorSqlConnection = new MercatorSqlConnection( Globals.RepDataValue , true ) )
            {
                // If no connection could be opened, the handler stops without reloading the grid.
                if ( mercatorSqlConnection.Connection == null )
                {
                    return;
                }
                using ( SqlCommand sqlCommandActions = new SqlCommand( sql , mercatorSqlConnection.Connection ) )
                {
                    // All parameters are typed Char; the same three names serve every query text
                    // built above.
                    sqlCommandActions.Parameters.AddWithValue( "@Letter" , _sigForm.DataSourceRow[ _sigForm.SigData.Letter1 + "tp_btn" ] ).SqlDbType = SqlDbType.Char;
                    sqlCommandActions.Parameters.AddWithValue( "@Module" , _sigForm.SigData.Module ).SqlDbType = SqlDbType.Char;
                    if ( answer == 1 )
                    {
                        sqlCommandActions.Parameters.AddWithValue( "@Cd" , _actions._grid.CurrentRow.Cells[ "cd_action" ].Value ).SqlDbType = SqlDbType.Char;
                    }
                    else
                    {
                        sqlCommandActions.Parameters.AddWithValue( "@Cd" , _actions._grid.CurrentRow.Cells[ "cd_file_link" ].Value ).SqlDbType = SqlDbType.Char;
                    }
                    // Only success of the execution is checked; on failure the grid is not
                    // reloaded.
                    if ( !Api.SqlExec( sqlCommandActions ) )
                    {
                        return;
                    }
                }
            }
            _actions.RefreshContent();
        }

        private void button_delete_Click( object sender , EventArgs e )
        {
            // The grid's DataSource is cast to DataTable; an empty table or a refused confirmation
            // stops before any SQL runs.
            DataTable dataTable = ( DataTable )_actions._grid.DataSource;
            if ( dataTable.Rows.Count == 0 || !Dialogs.AnswerYesNo( _Divers.Iif_langue( Globals.Langue , "Voulez-vous supprimer l'action informatique sélectionnée ?" , "Do you want to delete the selected IT action?" , "¿Quieres eliminar la acción informática seleccionada?" ) ) )
            {
                return;
            }
            // The stored procedure receives letter, module and action code in that order.
            string sql = "EXEC LIB_ACT_SUPPRIMER_Form @Letter, @Module, @Cd";
            using ( MercatorSqlConnection mercatorSqlConnection = new MercatorSqlConnection( Globals.RepDataValue , true ) )
            {
                if ( mercatorSqlConnection.Connection == null )
                {
                    return;
                }
                using ( SqlCommand sqlCommandActions = new SqlCommand( sql ) )
                {
                    sqlCommandActions.Connection = mercatorSqlConnection.Connection;
                    sqlCommandActions.Parameters.AddWithValue( "@Letter" , _sigForm.DataSourceRow[ _sigForm.SigData.Letter1 + "tp_btn" ] ).SqlDbType = SqlDbType.Char;
                    // Module is passed as its string form here, while Open binds the Module value
                    // itself.
                    sqlCommandActions.Parameters.AddWithValue( "@Module" , _sigForm.SigData.Module.ToString() ).SqlDbType = SqlDbType.Char;
                    sqlCommandActions.Parameters.AddWithValue( "@Cd" , _actions._grid.CurrentRow.Cells[ "cd_action" ].Value ).SqlDbType = SqlDbType.Char;
                    // On failure the grid keeps its current content.
                    if ( !Api.SqlExec( sqlCommandActions ) )
                    {
                        return;
                    }
                }
            }
            _actions.RefreshContent();
        }

        /// <summary>
        /// Releases the designer container when disposing; the buttons are children in Controls and
        /// are disposed by the base class.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Places three 26x26 buttons at x 14, 46 and 78 (a 32-pixel step) and y 7 inside a 114x40
        /// panel, and wires each Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            button_edit = new ButtonX();
            button_open = new ButtonX();
            button_delete = new ButtonX();
            SuspendLayout();
            // 
            // button_edit
            // 
            button_edit.AccessibleRole = AccessibleRole.PushButton;
            button_edit.ColorTable = eButtonColor.BlueWithBackground;
            button_edit.Image = Dialogs2.Resources2.wins16;
            button_edit.Location = new Point( 14 , 7 );
            button_edit.Name = "button_edit";
            button_edit.Size = new Size( 26 , 26 );
            button_edit.TabIndex = 1;
            button_edit.Click += new EventHandler( button_edit_Click );
            // 
            // button_open
            // 
            button_open.AccessibleRole = AccessibleRole.PushButton;
            button_open.ColorTable = eButtonColor.BlueWithBackground;
            button_open.Image = Dialogs2.Resources2.wrem16;
            button_open.Location = new Point( 46 , 7 );
            button_open.Name = "button_open";
            button_open.Size = new Size( 26 , 26 );
            button_open.TabIndex = 2;
            button_open.Click += new EventHandler( button_open_Click );
            // 
            // button_delete
            // 
            button_delete.AccessibleRole = AccessibleRole.PushButton;
            button_delete.ColorTable = eButtonColor.BlueWithBackground;
            button_delete.Image = Dialogs2.Resources2.wdel16;
            button_delete.Location = new Point( 78 , 7 );
            button_delete.Name = "button_delete";
            button_delete.Size = new Size( 26 , 26 );
            button_delete.TabIndex = 3;
            button_delete.Click += new EventHandler( button_delete_Click );
            // 
            // ActionsBottomPanel
            // 
            AutoScaleDimensions = new SizeF( 6F , 13F );
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add( button_delete );
            Controls.Add( button_open );
            Controls.Add( button_edit );
            Name = "ActionsBottomPanel";
            Size = new Size( 114 , 40 );
            ResumeLayout( false );
        }
    }
}
