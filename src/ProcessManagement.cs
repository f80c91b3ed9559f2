using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZensaZa
{
    /// <summary>
    /// Editor for the shared medicine procedures. Each medicine holds a list of processes (blocs),
    /// shown one per tab in the same order. The last two are the fixed end-instruction and
    /// information blocs, and all question blocs come before them. dirty marks edits not yet
    /// written by sauver.
    /// </summary>
    public class ProcessManagement : Form
    {
        List<Medicament> lstMedicament;
        User myself;
        Medicament actualMedicament;
        /// <summary>
        /// Set by every edit handler and cleared by sauver, by a reload, or when a medicine is
        /// loaded. Any selection change asks first whether to save.
        /// </summary>
        bool dirty = false;
        /// <summary>
        /// Index of actualMedicament in lstMedicament, or -1 when nothing is selected.
        /// </summary>
        int medicamentPositionInTheList;
        /// <summary>
        /// Row of the step loaded by bt_edit; -1 means the next validation adds a step.
        /// </summary>
        int stepPositionEditing = -1;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cb_medicament;
        private Button bt_add_medicament;
        private Panel pan_process;
        private Button bt_add_bloc;
        private NumericUpDown tb_age_min;
        private Button bt_enregistrer;
        private TabControl tabs;
        private TabPage tabPage1;
        private Panel pan_bloc;
        private Label label2;
        private Button bt_color;
        private TextBox tb_nom_bloc;
        private Label label3;
        private ColorDialog colorDialog1;
        private Button bt_delete;
        private Panel pan_medicament;
        private Button bt_down;
        private Button bt_up;
        private DataGridView lst_steps;
        private Panel pan_question;
        private Button bt_valider_step;
        private TextBox tb_non;
        private TextBox tb_question;
        private Label lab_non;
        private Label lab_question;
        private Button bt_edit;
        private PictureBox pic_produit;
        private ToolTip toolTip1;
        private Button bt_copy;
        private Button bt_delete_box;
        private ComboBox cb_categorie;
        private Label label7;
        private Button bt_bloc_right;
        private Button bt_bloc_left;
        private Button bt_delete_steps;
        private CheckBox chk_only_male;
        private CheckBox chk_only_female;
        private DataGridViewTextBoxColumn col_question;
        private DataGridViewTextBoxColumn col_non;
        private DataGridViewCheckBoxColumn col_que_femme;
        private DataGridViewCheckBoxColumn col_que_homme;

        public ProcessManagement(User myself)
        {
            this.myself = myself;
            lstMedicament = new List<Medicament>();
            InitializeComponent();
            chargerListeMedicaments();
        }

        /// <summary>
        /// Index 0 is a blank item, so every combo index is the list index + 1.
        /// </summary>
        private void chargerListeMedicaments() //Load the list of the medicines of the PYO table which are taken into account in ZensaZa
        {
            cb_medicament.Items.Clear();
            lstMedicament = Medicament.getMedicamentsCommuns(false);
            cb_medicament.Items.Add(""); //The first item is empty
            foreach (Medicament m in lstMedicament)
            {
                cb_medicament.Items.Add(m.Nom);
            }
        }

        private void bt_add_medicament_Click(object sender, EventArgs e)
        {
            // The same save prompt as in cb_medicament_SelectedIndexChanged and bt_copy_Click. It
            // runs before any change of selection so that unsaved edits are handled first.
            if (dirty) //If there are unsaved changes, we ask to save
            {
                if (MessageBox.Show("Voulez-vous sauver vos modifications ?", "Sauvegarde", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    sauver();
                }
                else
                {
                    if (actualMedicament != null) //If the current drug exists, we reload it from the server because the local version has been modified although the changes have not been saved
                    {
                        actualMedicament.recharger();
                        dirty = false;
                    }
                }
            }
            else
            {
                dirty = false;
            }
            // Selecting the blank item runs cb_medicament_SelectedIndexChanged, which hides the
            // panels and clears actualMedicament. If the combo box is already on 0, no event
            // fires.
            cb_medicament.SelectedIndex = 0; //Appel of cb_medicament_SelectedIndexChanged
            addMedicament ad = new addMedicament(); //The small window asking for the name of the medication to create new one
            if (ad.ShowDialog() == DialogResult.OK)
            {
                actualMedicament = Medicament.create(ad.getNom()); //Create it in locale and add it to the drop-down list of the form
                if (actualMedicament != null) //If the creation succes (so the name is not empty...)
                {
                    chargerListeMedicaments();
                    for (int i = 0; i < lstMedicament.Count; i++) //we cycle through the list of drugs to find the position in list of the new drug(and we will select it)
                    {
                        if (lstMedicament[i].isSame(actualMedicament))
                        {
                            actualMedicament = lstMedicament[i];
                            medicamentPositionInTheList = i;
                            // +1 skips the blank first item. Setting the index runs
                            // cb_medicament_SelectedIndexChanged, which loads the new medicine.
                            cb_medicament.SelectedIndex = (i + 1);
                            //Appel of cb_medicament_SelectedIndexChanged
                            break;
                        }
                    }
                    // When the loaded age was not 0, this raises tb_age_min_ValueChanged, which
                    // writes age_min 0 on the new medicine and sets dirty to true.
                    tb_age_min.Value = 0;
                }
             }
        }

        private void bt_color_Click(object sender, EventArgs e) //Update the color of the blocs
        {
            Db db = new Db();
            // A first custom slot still holding 16777215 is taken to mean the custom colors are
            // not filled yet. In that case the shared list from the database is loaded.
            if (colorDialog1.CustomColors[0] == 16777215) //if colors are not personalise
            {
                colorDialog1.CustomColors = db.getOnlineColors(); //We charge the colors recorded on the online database (they are shared for all zensaZa users)
            }
            db.close();
            if (actualMedicament != null && colorDialog1.ShowDialog() == DialogResult.OK) //If a drug has been selected and a color was chooseen
            {
                // The color is stored as an "r,g,b" string that is split on commas into three
                // integers, for example "255,128,0". An empty string means no color.
                actualMedicament.processes[tabs.SelectedIndex].color = Tools.RGBConverter(colorDialog1.Color); //Save the color
                bt_color.BackColor = colorDialog1.Color; //Update the color button

                //Code to remember the 16 last used colors (visible in the window when clicking on the color button next time)
                int[] lastColor = colorDialog1.CustomColors;
                int intColor = Tools.RGBtoInt(int.Parse(actualMedicament.processes[tabs.SelectedIndex].color.Split(',')[0]), int.Parse(actualMedicament.processes[tabs.SelectedIndex].color.Split(',')[1]), int.Parse(actualMedicament.processes[tabs.SelectedIndex].color.Split(',')[2]));
                if (!colorDialog1.CustomColors.Contains(intColor))
                {

                    // The color goes into the first slot still holding 16777215. If no slot holds
                    // that value, the color is not remembered.
                    for (int j = 0; j < lastColor.Length; j++)
                    {
                        if (lastColor[j] == intColor) //If used color already exists, no save
                        {
                            break;
                        }
                        if (lastColor[j] == 16777215) //Else we look for the  nearest color empty slot
                        {
                            lastColor[j] = intColor;
                            break;
                        }
                    }
                    // CustomColors returns a copy of its array, so changes to lastColor take
                    // effect only when the array is assigned back.
                    colorDialog1.CustomColors = lastColor; //Save the new list of custom colors
                }
                dirty = true;
            }
        }

        private void cb_medicament_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Check that no modification has been made
            if (dirty) //If there are unsaved changes, we ask to save
            {
                if (MessageBox.Show("Voulez-vous sauver vos modifications ?", "Sauvegarde", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    sauver();
                }
                else
                {
                    if (actualMedicament != null) //If the current drug exists, we reload it from the server because the local version has been modified although the changes have not been saved
                    {
                        actualMedicament.recharger();
                        dirty = false;
                    }
                }
            }
            else
            {
                dirty = false;
            }

            if (cb_medicament.SelectedIndex <= 0) //Nothing is selected so we reset and clear all the items
            {
                actualMedicament = null;
                medicamentPositionInTheList = -1;
                pan_process.Visible = false;
                pan_medicament.Visible = false;
                tb_age_min.Value = 0;
                bt_delete.Visible = false;
                tabs.TabPages.Clear();
                pic_produit.Visible = false;
                bt_up.Visible = false;
                bt_down.Visible = false;
                bt_edit.Visible = false;
                bt_copy.Visible = false;
                dirty = false;
                lst_steps.Rows.Clear();
                tb_nom_bloc.Text = "";
                bt_color.BackColor = System.Drawing.Color.FromName("Control");
                cb_categorie.SelectedIndex = 0;
            }
            else
            {
                tabs.TabPages.Clear();
                bt_delete.Visible = true;
                // Item 0 of the combo box is the blank entry, so combo index i maps to
                // lstMedicament[i - 1]; for example, index 3 is lstMedicament[2].
                actualMedicament = lstMedicament[cb_medicament.SelectedIndex - 1];
                medicamentPositionInTheList = cb_medicament.SelectedIndex - 1;
                tb_age_min.Value = actualMedicament.age_min;
                // Both "Take Care" and "netCare" show as index 3, and
                // cb_categorie_SelectedIndexChanged writes index 3 back as "netCare" when the
                // selection changes. A category not listed here leaves the combo box on its
                // previous selection.
                switch (actualMedicament.category) //We select the category which corresponds to the drug
                {
                    case "": 
                        cb_categorie.SelectedIndex = 0;
                        break;
                    case "B-": 
                        cb_categorie.SelectedIndex = 1;
                        break;
                    case "B+": 
                        cb_categorie.SelectedIndex = 2;
                        break;
                    case "Take Care": 
                        cb_categorie.SelectedIndex = 3;
                        break;
                    case "netCare": 
                        cb_categorie.SelectedIndex = 3;
                        break;
                }
                if (actualMedicament.image != null)
                {
                    pic_produit.Image = Tools.ByteToImage(actualMedicament.image);
                }
                else
                {
                    pic_produit.Image = null;
                }

                foreach (Process p in actualMedicament.processes) //We pass through all the steps in order to create the tabs
                {
                    tabs.TabPages.Add(p.name);
                }
                if (tabs.TabPages.Count == 0) //if there are no steps yet, we add 3 steps
                {
                    //empty step is the one with the questions
                    tabs.TabPages.Add("");
                    actualMedicament.processes.Add(new Process(tabs.TabPages.Count - 1)); //The index of the tab will be the last tabpage's position, so the count-1

                    //A step of fin is the one which contains the "end" instructions (the end of the automated procedure which will be conducted in ZensaZa)
                    tabs.TabPages.Add("Indications de fin");
                    actualMedicament.processes.Add(new Process(tabs.TabPages.Count - 1));
                    // These names must stay identical to the strings tested in chargerTab, which
                    // recognises the two fixed blocs only by their names.
                    actualMedicament.processes[1].name = "Indications de fin";
                    actualMedicament.processes[1].steps.Add(new Step("Délivrer le médicament avec la posologie usuelle", "", false, false));

                    //A last step is the one with the contra indication of the drug...
                    tabs.TabPages.Add("Informations complémentaires");
                    actualMedicament.processes.Add(new Process(tabs.TabPages.Count - 1));
                    actualMedicament.processes[2].name = "Informations complémentaires";
                }
                pan_medicament.Visible = true;
                bt_delete.Visible = true;
                bt_add_bloc.Focus();
                if (tabs.TabPages.Count > 0) //If at least one step exist, we pass to the first of them
                {
                    // After Clear and Add the first tab is usually already selected, and assigning
                    // an unchanged SelectedIndex raises no SelectedIndexChanged. That is why
                    // chargerTab is also called directly.
                    tabs.SelectedIndex = 0; //the change event tabs_SelectedIndexChanged is called
                    chargerTab(); //so we charg the first tab, but the event doesn't seems to be called always
                    pan_process.Visible = true;
                }
                else
                {
                    pan_process.Visible = false;
                    bt_add_medicament.Focus();
                }
                bt_delete_box.Visible = tabs.SelectedIndex < tabs.TabCount - 2; //Don't delete the indication of end and the informations bloc
                pic_produit.Visible = true;
                bt_copy.Visible = true;
                // Loading the medicine above sets the age, the category and the bloc name, and
                // each of those raises a handler that sets dirty to true. The flag is therefore
                // cleared only after everything is loaded.
                dirty = false;
            }
        }

        private void bt_enregistrer_Click(object sender, EventArgs e) //Save
        {
            sauver();
            MessageBox.Show("Sauvegarde effectuée", "Sauvé", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void sauver() //Save
        {
            if (actualMedicament != null)
            {
                // medicamentPositionInTheList must be the index of actualMedicament in
                // lstMedicament. Both are set together wherever a medicine is selected.
                actualMedicament.update();
                lstMedicament[medicamentPositionInTheList] = actualMedicament; //The list of the drugs is an static element which is downloaded only if requested: so we can update it and the other users will download the last version online for the next time (day...)
            }
            dirty = false; //When we save, we set dirty (false = we don't need to save, because all changes are saved already)
        }

        private void tb_nom_bloc_TextChanged(object sender, EventArgs e) //Actualize the name of the tabpage when you actulise the content of the name of the bloc
        {
            if (tabs.SelectedTab != null)
            {
                // The tab caption follows every change of the text, while the process name is
                // written only in tb_nom_bloc_Leave. Text set from code also lands here and sets
                // dirty.
                tabs.SelectedTab.Text = tb_nom_bloc.Text.Trim();
                dirty = true;
            }
        }

        private void tabs_SelectedIndexChanged(object sender, EventArgs e) //Charge the tab
        {
            if (tabs.SelectedIndex >= 0)
            {
                chargerTab();
                tb_nom_bloc.Focus();
                //There are two blocs which cannot be deleted: informations and indications of end
                //So we've to check which is selected to enable the delete button
                if (tabs.SelectedIndex >= tabs.TabPages.Count - 2) //Prevent to delete the last blocs (informations of end and end indication)
                {
                    bt_delete_box.Visible = false;
                }
                else
                {
                    bt_delete_box.Visible = true;
                }
                //No line is selected here
                bt_up.Visible = false;
                bt_down.Visible = false;
                // These are hidden after chargerTab has shown them, because a freshly loaded tab
                // has no selected row.
                bt_edit.Visible = false;
            }
        }

        private void chargerTab() //Charge the tab
        {
            if (actualMedicament != null && actualMedicament.processes.Count > 0 && tabs.SelectedIndex <= actualMedicament.processes.Count)
            {
                tb_nom_bloc.Text = actualMedicament.processes[tabs.SelectedIndex].name;
                if (tb_nom_bloc.Text.Equals("Indications de fin") || tb_nom_bloc.Text.Equals("Informations complémentaires")) //Deactivate the possibility to change this bloc's properties
                {
                    tb_nom_bloc.ReadOnly = true;
                    bt_bloc_left.Visible = false;
                    bt_bloc_right.Visible = false;
                    if (tb_nom_bloc.Text.Equals("Indications de fin")) //Deactivate the possibility to add answer "no" in this step
                    {
                        lst_steps.Columns[1].Visible = false;
                        lst_steps.Columns[0].HeaderText = "Indications"; //On the left column there are the instructions...
                        lst_steps.Visible = true;
                        bt_up.Visible = true;
                        bt_down.Visible = true;
                        bt_edit.Visible = true;
                        pan_question.Visible = true;
                        tb_non.Visible = false;
                        lab_non.Visible = false;
                        lab_question.Text = "Indication"; //...and the name of the question is changed
                    }
                    else //For the last informations bloc
                    { 
                        lst_steps.Columns[1].Visible = false;
                        lst_steps.Columns[0].HeaderText = "Informations";
                        lst_steps.Visible = true;
                        bt_up.Visible = true;
                        bt_down.Visible = true;
                        bt_edit.Visible = true;
                        pan_question.Visible = true;
                        tb_non.Visible = false;
                        lab_non.Visible = false;
                        lab_question.Text = "Information";
                    }

                }
                else //We're on the first bloc: questions
                {
                    lst_steps.Columns[0].HeaderText ="Question";
                    lab_question.Text = "Question";
                    tb_nom_bloc.ReadOnly = false;
                    lst_steps.Columns[1].Visible = true;
                    lst_steps.Visible = true;
                    bt_up.Visible = true;
                    bt_down.Visible = true;
                    bt_edit.Visible = true;
                    pan_question.Visible = true;
                    tb_non.Visible = true;
                    lab_non.Visible = true;

                    //Control of the deplacement buttons
                    if (tabs.SelectedIndex == tabs.TabPages.Count - 3)
                    {
                        // Count-3 is the last movable bloc, since only the two fixed blocs follow
                        // it. Because this button is hidden there, positionbase + 1 in
                        // bt_bloc_right_Click never reaches a fixed bloc.
                        bt_bloc_right.Visible = false;
                    }
                    else
                    {
                        bt_bloc_right.Visible = true;
                    }

                    if (tabs.SelectedIndex == 0)
                    {
                        // The first bloc cannot move left, so positionbase - 1 in
                        // bt_bloc_left_Click is never below 0.
                        bt_bloc_left.Visible = false;
                    }
                    else
                    {
                        bt_bloc_left.Visible = true;
                    }
                }
                // An empty color string means the bloc has no color.
                if (actualMedicament.processes[tabs.SelectedIndex].color.Equals(""))
                {
                    bt_color.BackColor = System.Drawing.Color.FromName("Control"); //if there is no bloc color, we set the default widows color on the color button
                }
                else
                {
                    string[] rgb = actualMedicament.processes[tabs.SelectedIndex].color.Split(',');
                    bt_color.BackColor = System.Drawing.Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                }

                lst_steps.Rows.Clear(); //List of the steps
                foreach (Step step in actualMedicament.processes[tabs.SelectedIndex].steps) //We cycle through the steps to add theme in order to the datagridview
                {
                    lst_steps.Rows.Add(step.question, step.action,step.only_female,step.only_male);
                }
                tb_non.Text = "";
                tb_question.Text = "";
                chk_only_female.Checked = false;
                chk_only_male.Checked = false;
                // A pending edit belongs to the bloc shown before, so the next validation adds a step.
                stepPositionEditing = -1;
            }
        }

        private void bt_add_bloc_Click(object sender, EventArgs e) //Add a blocs
        {
            if (actualMedicament != null)
            {
                tabs.TabPages.Insert(tabs.TabPages.Count - 2, ""); //We add a tabpage before de "end indications" and "informations" blocs
                // The tab was inserted first, so Count is already one higher here and Count-3 is
                // the same slot the tab got at Count-2. With 3 tabs the new tab goes to 1, Count
                // becomes 4, and the process is inserted at 4-3 = 1, so processes and tabs stay
                // aligned.
                actualMedicament.processes.Insert(tabs.TabPages.Count - 3, new Process(tabs.TabPages.Count - 1)); //We do the same in the data: a blocs is a processes
                bt_delete_box.Visible = tabs.TabCount > 1; //We grey out the "delete" button if there is only one tab
                // Count-3 is the index of the new bloc. Selecting it raises
                // tabs_SelectedIndexChanged, which loads the bloc.
                tabs.SelectedIndex = tabs.TabPages.Count - 3; //We select the new blocs
                pan_process.Visible = true;
            }
        }

        private void tb_nom_bloc_Leave(object sender, EventArgs e) //Actualize the name of the processes (not only the tab because we care only of the LocationMedicament.process in ZensaZa, not of the IHM)
        {
            if (tabs.SelectedIndex > -1 && actualMedicament != null)
            {
                // dirty stays true once it is set; the name comparison can only set it.
                dirty = dirty || !actualMedicament.processes[tabs.SelectedIndex].name.Equals(tb_nom_bloc.Text.Trim()); //dirty if the name is not the same that initially
                actualMedicament.processes[tabs.SelectedIndex].name = tb_nom_bloc.Text.Trim(); //We delete initial and final empty space
            }
        }

        private void tb_age_min_ValueChanged(object sender, EventArgs e) //Option of minimum age to get the drug
        {
            if (actualMedicament != null)
            {
                // The control shows no decimals, so Value prints as a whole number. No Minimum or
                // Maximum is set, so the NumericUpDown defaults of 0 to 100 apply.
                actualMedicament.age_min = int.Parse(tb_age_min.Value.ToString());
                dirty = true;
            }
        }

        private void bt_delete_Click(object sender, EventArgs e) //Delete a drug
        {
            if (actualMedicament != null && MessageBox.Show("Voulez-vous supprimer ce médicament pour tous les utilisateurs du logiciel", "Veuillez confirmer la supression", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                actualMedicament.delete();
                chargerListeMedicaments(); //We reload the list of the drugs withoutt the deleted one
                // The reloaded list no longer holds the deleted medicine. Selecting the blank item
                // runs cb_medicament_SelectedIndexChanged, which resets the form.
                cb_medicament.SelectedIndex = 0; //A blank drug is selected
                pan_medicament.Visible = false;
                dirty = false; //The delete is not a modification but an absolute (unchangeable end)
            }
        }

        private void bt_edit_Click(object sender, EventArgs e) //Update one answer
        {
            stepPositionEditing = -1; //The changes will be done only with next click on the validation button
            // A single selected cell picks its row, and a single selected full row overrides that.
            // Any other selection leaves -1, so the next validation adds a new step.
            if (lst_steps.SelectedCells.Count == 1)
            {
                stepPositionEditing = lst_steps.SelectedCells[0].RowIndex;
            }
            if (lst_steps.SelectedRows.Count == 1)
            {
                stepPositionEditing = lst_steps.SelectedRows[0].Index;
            }
            if (actualMedicament != null && stepPositionEditing > -1) //We only keep in mind which position of line is selected now, no change yet
            {
                tb_question.Text = actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].question;
                tb_non.Text = actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].action;
                chk_only_female.Checked = actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].only_female;
                chk_only_male.Checked = actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].only_male;
            }
        }

        private void bt_valider_step_Click(object sender, EventArgs e) //Validation of a step
        {
            tb_question.Text = tb_question.Text.Trim();
            tb_non.Text = tb_non.Text.Trim();
            if (tb_question.Text.Equals("")) //The question cannot be empty
            {
                MessageBox.Show("Vous devez taper une question", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (actualMedicament != null)
            {
                // stepPositionEditing holds the row chosen by bt_edit. A value of -1 means the
                // text is added as a new step.
                if (stepPositionEditing > -1) //If we need to replace
                {
                    //First the row in the reserved space
                    lst_steps.Rows[stepPositionEditing].Cells[0].Value = tb_question.Text;
                    lst_steps.Rows[stepPositionEditing].Cells[1].Value = tb_non.Text;
                    lst_steps.Rows[stepPositionEditing].Cells[2].Value = chk_only_female.Checked;
                    lst_steps.Rows[stepPositionEditing].Cells[3].Value = chk_only_male.Checked;

                    //Now the step in the medecine object
                    actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].question = tb_question.Text;
                    actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].action = tb_non.Text;
                    actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].only_male = chk_only_male.Checked;
                    actualMedicament.processes[tabs.SelectedIndex].steps[stepPositionEditing].only_female = chk_only_female.Checked;
                    // Reset so the next validation adds a step instead of overwriting this one.
                    stepPositionEditing = -1;
                }
                else //If it's an addition
                {
                    //Now the step in the medecine object
                    int textLength = lst_steps.Width / 4 - 4;
                    // textLength is a character limit derived from the grid width. With the
                    // designer width 692 it is 692/4 - 4 = 169, so longer text shows as 169
                    // characters plus "...". Only the grid cell is cut; the Step added below keeps
                    // the full text.
                    lst_steps.Rows.Add(new object[] { tb_question.Text.Substring(0, Math.Min(textLength, tb_question.Text.Length)) + (tb_question.Text.Length > textLength ? "..." : ""), tb_non.Text.Substring(0, Math.Min(textLength,tb_non.Text.Length)) + (tb_non.Text.Length > textLength ? "..." : ""),chk_only_female.Checked,chk_only_male.Checked });
                    actualMedicament.processes[tabs.SelectedIndex].steps.Add(new Step(tb_question.Text, tb_non.Text, chk_only_female.Checked, chk_only_male.Checked));
                }
                lst_steps.FirstDisplayedScrollingRowIndex = lst_steps.RowCount - 1;//Scoll down (to see the new added line)
                tb_question.Text = "";
                tb_non.Text = "";
                chk_only_female.Checked = false;
                chk_only_male.Checked = false;
                tb_question.Focus(); //So that next line will be added directly writting a question
                dirty = true;
            }
        }

        private void pic_produit_DoubleClick(object sender, EventArgs e) //Change of the image
        {
            if (actualMedicament == null)
            {
                return;
            }

            if (Clipboard.GetImage() == null) //We need to have copied an image before
            {
                MessageBox.Show("Vous devez tout d'abord copier une image", "Image indisponible", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            pic_produit.Image = Clipboard.GetImage(); //Display the image
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            // The image is stored as PNG bytes, and Tools.ByteToImage turns them back into an
            // image when the medicine is selected.
            pic_produit.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] img = ms.ToArray();
            dirty = true;
            actualMedicament.image = img; //Save the new image
        }

        private void lst_steps_CellClick(object sender, DataGridViewCellEventArgs e) //Activate the editing buttons
        {
            bt_up.Visible = true;
            bt_down.Visible = true;
            bt_edit.Visible = true;
            if (lst_steps.SelectedRows.Count != 1)
            {
                bt_delete_steps.Visible = false;
            }
        }

        private void bt_up_Click(object sender, EventArgs e) //Deplace a step up
        {
            if (actualMedicament == null)
            {
                return;
            }
            if (lst_steps.SelectedCells.Count == 0 || lst_steps.SelectedCells[0].RowIndex == 0) //No step selected, or already at the top place
            {
                return;
            }

            tb_question.Text = ""; //As we save the content of the box but we actualise the drug in the remote db at the next save, 
            tb_non.Text = ""; //so if we let the content in the box while shifting the step one of the editing buttons will restore the deleted line
            // Indices shift when a row moves, so a pending edit position would point at another
            // step.
            stepPositionEditing = -1;
            int positionBefore = lst_steps.SelectedCells[0].RowIndex;
            int positionColonne = lst_steps.SelectedCells[0].ColumnIndex;
            // The grid row and the Step are moved the same way, which keeps row i showing
            // steps[i].
            DataGridViewRow oldRow = lst_steps.Rows[positionBefore];
            lst_steps.Rows.Remove(oldRow); //Delete the selected line
            lst_steps.Rows.Insert(positionBefore - 1, oldRow); //And re add it at the previous position
            lst_steps.ClearSelection(); //Unselect
            lst_steps.Rows[positionBefore - 1].Cells[positionColonne].Selected = true; //Select the moving step in its new place
            Step oldStep = actualMedicament.processes[tabs.SelectedIndex].steps[positionBefore];
            actualMedicament.processes[tabs.SelectedIndex].steps.RemoveAt(positionBefore); //Do the same on data (deletion)
            actualMedicament.processes[tabs.SelectedIndex].steps.Insert(positionBefore - 1, oldStep); //And addition
            dirty = true;
        }

        private void bt_down_Click(object sender, EventArgs e) //Console bt_up_Click for more...
        {
            if (actualMedicament == null)
            {
                return;
            }
            // No step selected, or the last row, which cannot move down.
            if (lst_steps.SelectedCells.Count == 0 || lst_steps.SelectedCells[0].RowIndex == lst_steps.Rows.Count - 1)
            {
                return; 
            }

            tb_question.Text = "";
            tb_non.Text = "";
            stepPositionEditing = -1;
            int positionBefore = lst_steps.SelectedCells[0].RowIndex;
            int positionColonne = lst_steps.SelectedCells[0].ColumnIndex;
            DataGridViewRow oldRow = lst_steps.Rows[positionBefore];
            lst_steps.Rows.Remove(oldRow);
            lst_steps.Rows.Insert(positionBefore + 1, oldRow);
            lst_steps.ClearSelection();
            lst_steps.Rows[positionBefore + 1].Cells[positionColonne].Selected = true;
            Step oldStep = actualMedicament.processes[tabs.SelectedIndex].steps[positionBefore];
            actualMedicament.processes[tabs.SelectedIndex].steps.RemoveAt(positionBefore);
            actualMedicament.processes[tabs.SelectedIndex].steps.Insert(positionBefore + 1, oldStep);
            dirty = true;
        }

        private void tb_question_KeyUp(object sender, KeyEventArgs e) //Validation as the enter key is down
        {
            if (e.KeyCode == Keys.Enter)
            { //Go to the second box
                // On the two fixed blocs the "no" box is hidden, so Enter validates straight away.
                if (tb_non.Visible)
                {
                    tb_non.Focus();
                }
                else //Or validate
                {
                    bt_valider_step_Click(bt_valider_step, new EventArgs());
                }
            }
        } 

        private void tb_non_KeyUp(object sender, KeyEventArgs e) //Validation as the enter key is down
        {
            if (e.KeyCode == Keys.Enter)
            { 
                 bt_valider_step_Click(bt_valider_step, new EventArgs());
            }
        }

        private void bt_copy_Click(object sender, EventArgs e) //Copy patre of the drug
        {
            if (dirty) //If there are uncommited changes, we ask to save
            {
                if (MessageBox.Show("Voulez-vous sauver vos modifications ?", "Sauvegarde", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    sauver();
                }
                else
                {
                    if (actualMedicament != null) //if there are uncommited changes, we restore the actual drug improvements
                    {
                        actualMedicament.recharger();
                        dirty = false;
                    }
                }
            }
            else
            {
                dirty = false;
            }
            addMedicament ad = new addMedicament(); //Show the windows to get the new name, like for the creation
            if (actualMedicament != null && ad.ShowDialog() == DialogResult.OK)
            {
                actualMedicament = Medicament.copy(actualMedicament, ad.getNom()); //Creation
                if (actualMedicament != null) //If all the fields in the windows have been fulfilled
                {
                    chargerListeMedicaments(); //Reload the drugs list for drop down

                    //We cycle through the drugs in order to select the new copied one and indrug to know which position it has in the list
                    for (int i = 0; i < lstMedicament.Count; i++)
                    {
                        if (lstMedicament[i].isSame(actualMedicament))
                        {
                            actualMedicament = lstMedicament[i];
                            medicamentPositionInTheList = i;
                            cb_medicament.SelectedIndex = (i + 1);
                            //appel of cb_medicament_SelectedIndexChanged
                            break;
                        }
                    }
                }
            }
            else //Otherwise we come back to the initial selection
            {
                // Also reached when the name dialog is cancelled or no medicine is selected; the
                // blank item clears the form.
                cb_medicament.SelectedIndex = 0;
            }
        }

        private void ProcessManagement_FormClosing(object sender, FormClosingEventArgs e) //Ask before to quit
        {
            //If dirty we ask to save before quitting
            if (dirty && MessageBox.Show("Vous n'avez pas sauvé vos dernières modifications.\nVoulez-vous les sauver ?", "Sauver", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Answering No closes the form without saving; the close is never cancelled.
                sauver();
            }
        }

        private void bt_delete_box_Click(object sender, EventArgs e)
        {
            if (actualMedicament != null && MessageBox.Show("Voulez-vous vraiment supprimer ce bloc (" + actualMedicament.processes[tabs.SelectedIndex].name + ")", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                int posit = tabs.SelectedIndex;
                actualMedicament.processes.RemoveAt(posit);
                tabs.TabPages.RemoveAt(posit);
                // Selects the previous bloc, or the first one when the deleted bloc was first.
                tabs.SelectedIndex = Math.Max(0, posit - 1);
                bt_delete_box.Visible = tabs.SelectedIndex < tabs.TabCount - 2;
                dirty = true;
            }
        }

        private void cb_categorie_SelectedIndexChanged(object sender, EventArgs e) //Categorie of the drug to put it into specific box
        {
            if (actualMedicament != null)
            {
                // These indices follow the item order "", "B-", "B+", "netCare" set in
                // InitializeComponent, and the load switch in cb_medicament_SelectedIndexChanged
                // uses the same order.
                switch (cb_categorie.SelectedIndex)
                {
                    case 0: 
                        actualMedicament.category = "";
                        break;
                    case 1: 
                        actualMedicament.category = "B-";
                        break;
                    case 2: 
                        actualMedicament.category = "B+";
                        break;
                    case 3: 
                        actualMedicament.category = "netCare";
                        break;
                    default: 
                        actualMedicament.category = "";
                        break;
                }
                dirty = true;
            }
        }

        private void bt_bloc_right_Click(object sender, EventArgs e) //Move the bloc to the right
        {
            if (actualMedicament != null)
            {
                int positionbase = tabs.SelectedIndex; //In the processes and tab index -1 correspond to question bloc (last wich is not displayed) so we get correface actual index of the tabs
                Process bloc = actualMedicament.processes[positionbase];
                actualMedicament.processes.RemoveAt(positionbase);
                actualMedicament.processes.Insert(positionbase + 1, bloc); //We move it
                // Only the process list is reordered. Going through -1 and then positionbase makes
                // tabs_SelectedIndexChanged reload the bloc now stored at positionbase. The last
                // assignment then selects and reloads the moved bloc at its new index.
                tabs.SelectedIndex = -1; //We do a trick to reselect the moved bloc because the rearrangement changes the selected index...
                tabs.SelectedIndex = positionbase;
                tabs.SelectedIndex = positionbase + 1; //...so we select the following bloc and select again the real "curent" one
                dirty = true;
            }
        }

        private void bt_bloc_left_Click(object sender, EventArgs e) //Move left -> Same code as "buttom right"
        {
            if (actualMedicament != null)
            {
                int positionbase = tabs.SelectedIndex;
                Process bloc = actualMedicament.processes[positionbase];
                actualMedicament.processes.RemoveAt(positionbase);
                actualMedicament.processes.Insert(positionbase - 1, bloc);
                tabs.SelectedIndex = -1;
                tabs.SelectedIndex = positionbase;
                tabs.SelectedIndex = positionbase - 1;
                dirty = true;
            }
        }

        private void lst_steps_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e) //Active the only button only if one and only one row is selected
        {
            // The button becomes visible on a row event that carries Selected, and any other
            // row event hides it. It therefore follows the most recent row event. .NET passes the
            // one flag that changed, Mono the row's whole new state; the mask reads both.
            bt_delete_steps.Visible = ((e.StateChanged & DataGridViewElementStates.Selected) != 0); //There is no mouse click event on rows, but a row statr changed event which contain the info "selected" or "unselected"
        }

        private void bt_delete_steps_Click(object sender, EventArgs e) //Delete one step
        {
            if (lst_steps.SelectedRows.Count == 1) //We need only one
            {
                if (MessageBox.Show("Voulez-vous supprimer la question: \"" + lst_steps.SelectedRows[0].Cells[0].Value + "\" ?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (actualMedicament != null) //We dynamically remove the deletd line and the corresponding step
                    {
                        // The step is removed before the grid row because both use
                        // SelectedRows[0].Index, which points at another row once the grid row is
                        // gone.
                        actualMedicament.processes[tabs.SelectedIndex].steps.RemoveAt(lst_steps.SelectedRows[0].Index);
                        lst_steps.Rows.RemoveAt(lst_steps.SelectedRows[0].Index);
                        // Indices shift when a row goes, so a pending edit position would point at another step.
                        stepPositionEditing = -1;
                        dirty = true;
                    }
                }
            }
        }

        private void chk_only_male_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the other box raises its handler, which does nothing for an unchecked box,
            // so the two handlers do not call each other in a loop.
            if (chk_only_male.Checked) //If the are a question only for male, there isnt' only for female
            {
                chk_only_female.Checked = false;
            }
        }

        private void chk_only_female_CheckedChanged(object sender, EventArgs e) //Same for female
        {
            if (chk_only_female.Checked)
            {
                chk_only_male.Checked = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column order question, no, female only, male only matches the Cells[0..3] indices
        /// and the Rows.Add argument order used above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessManagement));
            label1 = new Label();
            cb_medicament = new ComboBox();
            bt_add_medicament = new Button();
            pan_process = new Panel();
            pan_bloc = new Panel();
            bt_delete_steps = new Button();
            bt_delete_box = new Button();
            pan_question = new Panel();
            chk_only_male = new CheckBox();
            chk_only_female = new CheckBox();
            bt_valider_step = new Button();
            tb_non = new TextBox();
            tb_question = new TextBox();
            lab_non = new Label();
            lab_question = new Label();
            bt_edit = new Button();
            bt_down = new Button();
            bt_up = new Button();
            lst_steps = new DataGridView();
            bt_color = new Button();
            tb_nom_bloc = new TextBox();
            label3 = new Label();
            bt_enregistrer = new Button();
            tabs = new TabControl();
            tabPage1 = new TabPage();
            bt_add_bloc = new Button();
            tb_age_min = new NumericUpDown();
            label2 = new Label();
            colorDialog1 = new ColorDialog();
            bt_delete = new Button();
            pan_medicament = new Panel();
            bt_bloc_right = new Button();
            bt_bloc_left = new Button();
            cb_categorie = new ComboBox();
            label7 = new Label();
            pic_produit = new PictureBox();
            toolTip1 = new ToolTip(components);
            bt_copy = new Button();
            col_question = new DataGridViewTextBoxColumn();
            col_non = new DataGridViewTextBoxColumn();
            col_que_femme = new DataGridViewCheckBoxColumn();
            col_que_homme = new DataGridViewCheckBoxColumn();
            pan_process.SuspendLayout();
            pan_bloc.SuspendLayout();
            pan_question.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)lst_steps).BeginInit();
            tabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tb_age_min).BeginInit();
            pan_medicament.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pic_produit).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            label1.Location = new System.Drawing.Point(16, 11);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(229, 32);
            label1.TabIndex = 0;
            label1.Text = "Processus communs";
            // 
            // cb_medicament
            // 
            cb_medicament.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_medicament.FormattingEnabled = true;
            cb_medicament.Location = new System.Drawing.Point(25, 55);
            cb_medicament.Name = "cb_medicament";
            cb_medicament.Size = new System.Drawing.Size(457, 23);
            cb_medicament.TabIndex = 1;
            cb_medicament.SelectedIndexChanged += new EventHandler(cb_medicament_SelectedIndexChanged);
            // 
            // bt_add_medicament
            // 
            bt_add_medicament.Image = Properties.Resources.add;
            bt_add_medicament.Location = new System.Drawing.Point(251, 21);
            bt_add_medicament.Name = "bt_add_medicament";
            bt_add_medicament.Size = new System.Drawing.Size(75, 23);
            bt_add_medicament.TabIndex = 2;
            bt_add_medicament.Text = "Ajouter";
            bt_add_medicament.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_add_medicament.UseVisualStyleBackColor = true;
            bt_add_medicament.Click += new EventHandler(bt_add_medicament_Click);
            // 
            // pan_process
            // 
            pan_process.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pan_process.Controls.Add(pan_bloc);
            pan_process.Controls.Add(bt_enregistrer);
            pan_process.Controls.Add(tabs);
            pan_process.Location = new System.Drawing.Point(25, 201);
            pan_process.Name = "pan_process";
            pan_process.Size = new System.Drawing.Size(808, 458);
            pan_process.TabIndex = 3;
            pan_process.Visible = false;
            // 
            // pan_bloc
            // 
            pan_bloc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pan_bloc.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            pan_bloc.Controls.Add(bt_delete_steps);
            pan_bloc.Controls.Add(bt_delete_box);
            pan_bloc.Controls.Add(pan_question);
            pan_bloc.Controls.Add(bt_edit);
            pan_bloc.Controls.Add(bt_down);
            pan_bloc.Controls.Add(bt_up);
            pan_bloc.Controls.Add(lst_steps);
            pan_bloc.Controls.Add(bt_color);
            pan_bloc.Controls.Add(tb_nom_bloc);
            pan_bloc.Controls.Add(label3);
            pan_bloc.Location = new System.Drawing.Point(2, 27);
            pan_bloc.Name = "pan_bloc";
            pan_bloc.Size = new System.Drawing.Size(797, 399);
            pan_bloc.TabIndex = 0;
            // 
            // bt_delete_steps
            // 
            bt_delete_steps.Image = Properties.Resources.delete;
            bt_delete_steps.Location = new System.Drawing.Point(20, 168);
            bt_delete_steps.Name = "bt_delete_steps";
            bt_delete_steps.Size = new System.Drawing.Size(75, 23);
            bt_delete_steps.TabIndex = 8;
            bt_delete_steps.TextImageRelation = TextImageRelation.TextBeforeImage;
            toolTip1.SetToolTip(bt_delete_steps, "Supprimer une question");
            bt_delete_steps.UseVisualStyleBackColor = true;
            bt_delete_steps.Visible = false;
            bt_delete_steps.Click += new EventHandler(bt_delete_steps_Click);
            // 
            // bt_delete_box
            // 
            bt_delete_box.Image = Properties.Resources.delete;
            bt_delete_box.Location = new System.Drawing.Point(653, 6);
            bt_delete_box.Name = "bt_delete_box";
            bt_delete_box.Size = new System.Drawing.Size(137, 23);
            bt_delete_box.TabIndex = 7;
            bt_delete_box.Text = "Supprimer ce bloc";
            bt_delete_box.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_delete_box.UseVisualStyleBackColor = true;
            bt_delete_box.Visible = false;
            bt_delete_box.Click += new EventHandler(bt_delete_box_Click);
            // 
            // pan_question
            // 
            pan_question.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pan_question.Controls.Add(chk_only_male);
            pan_question.Controls.Add(chk_only_female);
            pan_question.Controls.Add(bt_valider_step);
            pan_question.Controls.Add(tb_non);
            pan_question.Controls.Add(tb_question);
            pan_question.Controls.Add(lab_non);
            pan_question.Controls.Add(lab_question);
            pan_question.Location = new System.Drawing.Point(14, 268);
            pan_question.Name = "pan_question";
            pan_question.Size = new System.Drawing.Size(779, 114);
            pan_question.TabIndex = 7;
            // 
            // chk_only_male
            // 
            chk_only_male.AutoSize = true;
            chk_only_male.Location = new System.Drawing.Point(186, 63);
            chk_only_male.Name = "chk_only_male";
            chk_only_male.Size = new System.Drawing.Size(99, 19);
            chk_only_male.TabIndex = 9;
            chk_only_male.Text = "Que masculin";
            chk_only_male.UseVisualStyleBackColor = true;
            chk_only_male.CheckedChanged += new EventHandler(chk_only_male_CheckedChanged);
            // 
            // chk_only_female
            // 
            chk_only_female.AutoSize = true;
            chk_only_female.Location = new System.Drawing.Point(88, 63);
            chk_only_female.Name = "chk_only_female";
            chk_only_female.Size = new System.Drawing.Size(92, 19);
            chk_only_female.TabIndex = 8;
            chk_only_female.Text = "Que féminin";
            chk_only_female.UseVisualStyleBackColor = true;
            chk_only_female.CheckedChanged += new EventHandler(chk_only_female_CheckedChanged);
            // 
            // bt_valider_step
            // 
            bt_valider_step.Image = Properties.Resources.save;
            bt_valider_step.Location = new System.Drawing.Point(87, 88);
            bt_valider_step.Name = "bt_valider_step";
            bt_valider_step.Size = new System.Drawing.Size(75, 23);
            bt_valider_step.TabIndex = 7;
            bt_valider_step.Text = "Valider";
            bt_valider_step.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_valider_step.UseVisualStyleBackColor = true;
            bt_valider_step.Click += new EventHandler(bt_valider_step_Click);
            // 
            // tb_non
            // 
            tb_non.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tb_non.Location = new System.Drawing.Point(87, 31);
            tb_non.Name = "tb_non";
            tb_non.Size = new System.Drawing.Size(689, 23);
            tb_non.TabIndex = 3;
            toolTip1.SetToolTip(tb_non, "Que faire si l'opérateur répond \"Non\" à la question");
            tb_non.KeyUp += new KeyEventHandler(tb_non_KeyUp);
            // 
            // tb_question
            // 
            tb_question.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tb_question.Location = new System.Drawing.Point(87, 5);
            tb_question.Name = "tb_question";
            tb_question.Size = new System.Drawing.Size(689, 23);
            tb_question.TabIndex = 2;
            toolTip1.SetToolTip(tb_question, "Formulée de telle sorte qu'une réponse \"Non\" entraîne l'arrêt du processus");
            tb_question.KeyUp += new KeyEventHandler(tb_question_KeyUp);
            // 
            // lab_non
            // 
            lab_non.AutoSize = true;
            lab_non.Location = new System.Drawing.Point(9, 34);
            lab_non.Name = "lab_non";
            lab_non.Size = new System.Drawing.Size(52, 15);
            lab_non.TabIndex = 1;
            lab_non.Text = "Si non ...";
            // 
            // lab_question
            // 
            lab_question.AutoSize = true;
            lab_question.Location = new System.Drawing.Point(6, 8);
            lab_question.Name = "lab_question";
            lab_question.Size = new System.Drawing.Size(55, 15);
            lab_question.TabIndex = 0;
            lab_question.Text = "Question";
            // 
            // bt_edit
            // 
            bt_edit.Image = Properties.Resources.edit;
            bt_edit.Location = new System.Drawing.Point(20, 139);
            bt_edit.Name = "bt_edit";
            bt_edit.Size = new System.Drawing.Size(75, 23);
            bt_edit.TabIndex = 6;
            bt_edit.Text = "Éditer";
            bt_edit.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_edit.UseVisualStyleBackColor = true;
            bt_edit.Visible = false;
            bt_edit.Click += new EventHandler(bt_edit_Click);
            // 
            // bt_down
            // 
            bt_down.Image = Properties.Resources.down;
            bt_down.Location = new System.Drawing.Point(20, 93);
            bt_down.Name = "bt_down";
            bt_down.Size = new System.Drawing.Size(75, 23);
            bt_down.TabIndex = 5;
            bt_down.UseVisualStyleBackColor = true;
            bt_down.Visible = false;
            bt_down.Click += new EventHandler(bt_down_Click);
            // 
            // bt_up
            // 
            bt_up.Image = Properties.Resources.up;
            bt_up.Location = new System.Drawing.Point(20, 64);
            bt_up.Name = "bt_up";
            bt_up.Size = new System.Drawing.Size(75, 23);
            bt_up.TabIndex = 4;
            bt_up.UseVisualStyleBackColor = true;
            bt_up.Visible = false;
            bt_up.Click += new EventHandler(bt_up_Click);
            // 
            // lst_steps
            // 
            lst_steps.AllowUserToAddRows = false;
            lst_steps.AllowUserToDeleteRows = false;
            lst_steps.AllowUserToResizeColumns = false;
            lst_steps.AllowUserToResizeRows = false;
            lst_steps.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lst_steps.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            lst_steps.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            lst_steps.Columns.AddRange(new DataGridViewColumn[] { col_question, col_non, col_que_femme, col_que_homme });
            lst_steps.Location = new System.Drawing.Point(101, 35);
            lst_steps.Name = "lst_steps";
            lst_steps.RowTemplate.Height = 25;
            lst_steps.Size = new System.Drawing.Size(692, 224);
            lst_steps.TabIndex = 3;
            lst_steps.CellClick += new DataGridViewCellEventHandler(lst_steps_CellClick);
            lst_steps.RowStateChanged += new DataGridViewRowStateChangedEventHandler(lst_steps_RowStateChanged);
            // 
            // bt_color
            // 
            bt_color.Location = new System.Drawing.Point(523, 7);
            bt_color.Name = "bt_color";
            bt_color.Size = new System.Drawing.Size(124, 23);
            bt_color.TabIndex = 2;
            bt_color.Text = "Couleur du bloc";
            bt_color.UseVisualStyleBackColor = true;
            bt_color.Click += new EventHandler(bt_color_Click);
            // 
            // tb_nom_bloc
            // 
            tb_nom_bloc.Location = new System.Drawing.Point(101, 6);
            tb_nom_bloc.Name = "tb_nom_bloc";
            tb_nom_bloc.Size = new System.Drawing.Size(416, 23);
            tb_nom_bloc.TabIndex = 1;
            tb_nom_bloc.TextChanged += new EventHandler(tb_nom_bloc_TextChanged);
            tb_nom_bloc.Leave += new EventHandler(tb_nom_bloc_Leave);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(14, 10);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 15);
            label3.TabIndex = 0;
            label3.Text = "Nom du bloc";
            // 
            // bt_enregistrer
            // 
            bt_enregistrer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bt_enregistrer.Image = Properties.Resources.save;
            bt_enregistrer.Location = new System.Drawing.Point(2, 432);
            bt_enregistrer.Name = "bt_enregistrer";
            bt_enregistrer.Size = new System.Drawing.Size(95, 23);
            bt_enregistrer.TabIndex = 2;
            bt_enregistrer.Text = "Enregistrer";
            bt_enregistrer.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_enregistrer.UseVisualStyleBackColor = true;
            bt_enregistrer.Click += new EventHandler(bt_enregistrer_Click);
            // 
            // tabs
            // 
            tabs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tabs.Controls.Add(tabPage1);
            tabs.Location = new System.Drawing.Point(2, 2);
            tabs.Name = "tabs";
            tabs.SelectedIndex = 0;
            tabs.Size = new System.Drawing.Size(797, 30);
            tabs.TabIndex = 1;
            tabs.SelectedIndexChanged += new EventHandler(tabs_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            tabPage1.Location = new System.Drawing.Point(4, 24);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new System.Drawing.Size(789, 2);
            tabPage1.TabIndex = 0;
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // bt_add_bloc
            // 
            bt_add_bloc.Image = Properties.Resources.add;
            bt_add_bloc.Location = new System.Drawing.Point(9, 53);
            bt_add_bloc.Name = "bt_add_bloc";
            bt_add_bloc.Size = new System.Drawing.Size(115, 23);
            bt_add_bloc.TabIndex = 4;
            bt_add_bloc.Text = "Ajouter un bloc";
            bt_add_bloc.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_add_bloc.UseVisualStyleBackColor = true;
            bt_add_bloc.Click += new EventHandler(bt_add_bloc_Click);
            // 
            // tb_age_min
            // 
            tb_age_min.Location = new System.Drawing.Point(72, 10);
            tb_age_min.Name = "tb_age_min";
            tb_age_min.Size = new System.Drawing.Size(52, 23);
            tb_age_min.TabIndex = 3;
            tb_age_min.ValueChanged += new EventHandler(tb_age_min_ValueChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(14, 13);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(52, 15);
            label2.TabIndex = 0;
            label2.Text = "Age min";
            // 
            // bt_delete
            // 
            bt_delete.Image = Properties.Resources.delete;
            bt_delete.Location = new System.Drawing.Point(580, 55);
            bt_delete.Name = "bt_delete";
            bt_delete.Size = new System.Drawing.Size(94, 23);
            bt_delete.TabIndex = 4;
            bt_delete.Text = "Supprimer";
            bt_delete.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_delete.UseVisualStyleBackColor = true;
            bt_delete.Visible = false;
            bt_delete.Click += new EventHandler(bt_delete_Click);
            // 
            // pan_medicament
            // 
            pan_medicament.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pan_medicament.Controls.Add(bt_bloc_right);
            pan_medicament.Controls.Add(bt_bloc_left);
            pan_medicament.Controls.Add(cb_categorie);
            pan_medicament.Controls.Add(label7);
            pan_medicament.Controls.Add(tb_age_min);
            pan_medicament.Controls.Add(bt_add_bloc);
            pan_medicament.Controls.Add(label2);
            pan_medicament.Location = new System.Drawing.Point(25, 116);
            pan_medicament.Name = "pan_medicament";
            pan_medicament.Size = new System.Drawing.Size(808, 79);
            pan_medicament.TabIndex = 7;
            pan_medicament.Visible = false;
            // 
            // bt_bloc_right
            // 
            bt_bloc_right.Image = Properties.Resources.right;
            bt_bloc_right.Location = new System.Drawing.Point(291, 53);
            bt_bloc_right.Name = "bt_bloc_right";
            bt_bloc_right.Size = new System.Drawing.Size(50, 23);
            bt_bloc_right.TabIndex = 10;
            bt_bloc_right.TextImageRelation = TextImageRelation.TextBeforeImage;
            toolTip1.SetToolTip(bt_bloc_right, "Déplacer un bloc vers la droite");
            bt_bloc_right.UseVisualStyleBackColor = true;
            bt_bloc_right.Click += new EventHandler(bt_bloc_right_Click);
            // 
            // bt_bloc_left
            // 
            bt_bloc_left.Image = Properties.Resources.left;
            bt_bloc_left.Location = new System.Drawing.Point(235, 53);
            bt_bloc_left.Name = "bt_bloc_left";
            bt_bloc_left.Size = new System.Drawing.Size(50, 23);
            bt_bloc_left.TabIndex = 9;
            bt_bloc_left.TextImageRelation = TextImageRelation.TextBeforeImage;
            toolTip1.SetToolTip(bt_bloc_left, "Déplacer un bloc vers la gauche");
            bt_bloc_left.UseVisualStyleBackColor = true;
            bt_bloc_left.Click += new EventHandler(bt_bloc_left_Click);
            // 
            // cb_categorie
            // 
            cb_categorie.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_categorie.FormattingEnabled = true;
            cb_categorie.Items.AddRange(new object[] { "", "B-", "B+", "netCare" });
            cb_categorie.Location = new System.Drawing.Point(215, 9);
            cb_categorie.Name = "cb_categorie";
            cb_categorie.Size = new System.Drawing.Size(126, 23);
            cb_categorie.TabIndex = 8;
            cb_categorie.SelectedIndexChanged += new EventHandler(cb_categorie_SelectedIndexChanged);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(147, 12);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(58, 15);
            label7.TabIndex = 7;
            label7.Text = "Catégorie";
            // 
            // pic_produit
            // 
            pic_produit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pic_produit.BorderStyle = BorderStyle.FixedSingle;
            pic_produit.Image = Properties.Resources.medicine_bottle_fill;
            pic_produit.InitialImage = Properties.Resources.login;
            pic_produit.Location = new System.Drawing.Point(733, 11);
            pic_produit.Name = "pic_produit";
            pic_produit.Size = new System.Drawing.Size(100, 99);
            pic_produit.SizeMode = PictureBoxSizeMode.Zoom;
            pic_produit.TabIndex = 8;
            pic_produit.TabStop = false;
            toolTip1.SetToolTip(pic_produit, "Double-clic pour changer l'image");
            pic_produit.Visible = false;
            pic_produit.DoubleClick += new EventHandler(pic_produit_DoubleClick);
            // 
            // bt_copy
            // 
            bt_copy.Image = Properties.Resources.copy;
            bt_copy.Location = new System.Drawing.Point(499, 55);
            bt_copy.Name = "bt_copy";
            bt_copy.Size = new System.Drawing.Size(75, 23);
            bt_copy.TabIndex = 9;
            bt_copy.Text = "Copier";
            bt_copy.TextImageRelation = TextImageRelation.TextBeforeImage;
            bt_copy.UseVisualStyleBackColor = true;
            bt_copy.Visible = false;
            bt_copy.Click += new EventHandler(bt_copy_Click);
            // 
            // col_question
            // 
            col_question.HeaderText = "Question";
            col_question.Name = "col_question";
            col_question.ReadOnly = true;
            col_question.Width = 80;
            // 
            // col_non
            // 
            col_non.HeaderText = "Si non...";
            col_non.Name = "col_non";
            col_non.ReadOnly = true;
            col_non.Width = 74;
            // 
            // col_que_femme
            // 
            col_que_femme.HeaderText = "Que féminin";
            col_que_femme.Name = "col_que_femme";
            col_que_femme.ReadOnly = true;
            col_que_femme.Resizable = DataGridViewTriState.True;
            col_que_femme.SortMode = DataGridViewColumnSortMode.Automatic;
            col_que_femme.Width = 98;
            // 
            // col_que_homme
            // 
            col_que_homme.HeaderText = "Que masculin";
            col_que_homme.Name = "col_que_homme";
            col_que_homme.ReadOnly = true;
            col_que_homme.Resizable = DataGridViewTriState.True;
            col_que_homme.SortMode = DataGridViewColumnSortMode.Automatic;
            col_que_homme.Width = 105;
            // 
            // ProcessManagement
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(842, 671);
            Controls.Add(bt_copy);
            Controls.Add(pic_produit);
            Controls.Add(pan_medicament);
            Controls.Add(bt_delete);
            Controls.Add(pan_process);
            Controls.Add(bt_add_medicament);
            Controls.Add(cb_medicament);
            Controls.Add(label1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "ProcessManagement";
            Text = "Gestion des processus commun";
            FormClosing += new FormClosingEventHandler(ProcessManagement_FormClosing);
            pan_process.ResumeLayout(false);
            pan_bloc.ResumeLayout(false);
            pan_bloc.PerformLayout();
            pan_question.ResumeLayout(false);
            pan_question.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)lst_steps).EndInit();
            tabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tb_age_min).EndInit();
            pan_medicament.ResumeLayout(false);
            pan_medicament.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pic_produit).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
