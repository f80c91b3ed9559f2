using Spire.Pdf.Conversion;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZensaZa
{
    public partial class Main : Form
    {
        private User myself;
        DbLocal dbLocal;
        /// <summary>
        /// The index in cb_produits of the product whose checklist is built, or −1 when there is
        /// none.
        /// </summary>
        int lastSelectedMedicament = -1;
        bool loadingProduits = false;

        public List<GroupBox> groupeBoxProcess = new List<GroupBox>();

        public List<Panel> noPanels = new List<Panel>();
        /// <summary>
        /// ouiLstBouttons, nonLstBouttons and questionGender are parallel lists. Index i in each
        /// refers to the same question, in display order. When the product has a minimum age, the
        /// age question is index 0. Every question with buttons must add to all three, or the index
        /// lookups in btClickOui reach the wrong question.
        /// </summary>
        List<string> ouiLstBouttons = new List<string>();
        List<string> nonLstBouttons = new List<string>();

        private RichTextBox comments = new RichTextBox();
        private Label lab_commentaire = new Label();
        private string commonStorage;
        private User validateur;
        /// <summary>
        /// Holds one entry per button pair. "F" or "M" marks a question that applies only to that
        /// sex, and "" marks any other, including the age question.
        /// </summary>
        private List<string> questionGender = new List<string>();

        public Main(User myself,string commonStorage)
        {
            dbLocal = new DbLocal();
            dbLocal.setDatabaseFile(commonStorage + "\\zensaZaLocalDb.db");
            InitializeComponent();
            this.myself = myself;
            this.commonStorage = commonStorage;
            // Synchronised before the category selection below reads products from the local
            // database.
            dbLocal.synchroniserDb(commonStorage);
            Location = new Point(1, 1);    
            Height = Screen.PrimaryScreen.Bounds.Height - 40;

            Width = Screen.PrimaryScreen.Bounds.Width / 2;
            richTextBox1.Size = new Size(pan_steps.Panel1.Width - 10, 10);

            comments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pan_steps.Panel1.Controls.Add(comments);
            lab_commentaire.Text = "Indication";
            pan_steps.Panel1.Controls.Add(lab_commentaire);


            // Selecting the blank first category loads products from every category through
            // cb_categories_SelectedIndexChanged. It needs dbLocal set up and synchronised first.
            cb_categories.SelectedIndex = 0;
        }

        private void cb_categories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_categories.SelectedIndex > 0)
            {
                // This is set before the DataSource changes, because the binding raises
                // cb_produits_SelectedIndexChanged.
                loadingProduits = true;
                cb_produits.DataSource = dbLocal.getMedicamentsFromCategory(cb_categories.Text);
                cb_produits.DisplayMember = "Nom";
                cb_produits.ValueMember = "Id";
            }
            else
            {
                loadingProduits = true;
                cb_produits.DataSource = dbLocal.getMedicamentsFromCategory("");
                cb_produits.DisplayMember = "Nom";
                cb_produits.ValueMember = "Id";
            }
            resetPanProcess();
            // The selection is cleared while loadingProduits is still true, so no product is
            // preselected. With lastSelectedMedicament at −1, the next pick will not ask for
            // confirmation.
            cb_produits.SelectedIndex = -1;
            lastSelectedMedicament = -1;
            loadingProduits = false;
        }

        /// <summary>
        /// Returns the checklist to a blank state. It unlocks the patient fields, hides the end
        /// section and validator, and disposes every dynamic group box and panel, which also
        /// removes them from their parent.
        /// </summary>
        private void resetPanProcess()
        {
            ouiLstBouttons = new List<string>();
            nonLstBouttons = new List<string>();
            questionGender = new List<string>();
            pan_process.Visible = false;
            tb_naissance_client.ReadOnly = false;
            tb_nom_client.ReadOnly = false;
            tb_prenom_client.ReadOnly = false;
            comments.Text = "";
            comments.Size = new Size(pan_steps.Panel1.Width - 2, 100);
           
            lab_commentaire.Visible = false;
            comments.Visible = false;
            comments.ReadOnly = false;

            tb_erreur.Visible = false;

            bt_print.Visible = false;


            lab_validateur_mdp.Visible = false;
            lab_validateur_nom.Visible = false;
            tb_validateur_carte.Text = "";
            tb_validateur_carte.Visible = false;
            tb_validateur_email.Text = "";
            tb_validateur_email.Visible = false;
            tb_validateur_carte.ReadOnly = false;
            tb_validateur_email.ReadOnly = false;

            rad_female.Enabled = true;
            rad_male.Enabled = true;
            rad_female.Checked = false;
            rad_male.Checked = false;

            foreach (var groupPanel in groupeBoxProcess)
            {
                groupPanel.Dispose();
            }

            foreach (var panel in noPanels)
            {
                panel.Dispose();
            }
        }

        private void cb_produits_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Binding a new DataSource raises SelectedIndexChanged. This flag stops that event
            // from building a checklist or asking for confirmation.
            if (loadingProduits) { return; }
            // The checklist is rebuilt when nothing was selected before, or when the pick changed
            // and either no checklist is showing or the user accepts losing the entered data.
            if (lastSelectedMedicament == -1 || (lastSelectedMedicament > -1 && cb_produits.SelectedIndex != lastSelectedMedicament && (!pan_process.Visible || MessageBox.Show("Vous allez perdre les données, voulez-vous tout de même changer de produit ?", "Voulez-vous continuer ?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)))
            {
                tb_nom_client.Text = "";
                tb_prenom_client.Text = "";
                resetPanProcess();
                tb_naissance_client.Text = "";
                pan_process.Visible = cb_produits.SelectedIndex >= 0;
                if (pan_process.Visible)
                {
                    lab_nom_produit.Text = (cb_produits.SelectedItem as Medicament).Nom;
                    // The product image is Images\<Id>.png; when it is absent, the picture box is
                    // hidden.
                    string picPath = commonStorage + "\\Images\\" + (cb_produits.SelectedItem as Medicament).Id + ".png";
                    // The picture shown so far is released (and its file with it); the blank one is kept.
                    if (pic_produit.Image != pic_produit.InitialImage) pic_produit.Image?.Dispose();
                    if (File.Exists(picPath))
                    {
                        pic_produit.Image = Image.FromFile(picPath.Replace('\\', Path.DirectorySeparatorChar));
                        pic_produit.Visible = true;
                    }
                    else
                    {
                        pic_produit.Image = pic_produit.InitialImage;
                        pic_produit.Visible = false;
                    }

                    int my_y = 2;
                    int secondPanelMyY = 2;
                    int anchoPanel = pan_steps.Panel1.Width - 2;
                    int interligne = 25;
                    int heightLabel = 0;

                    richTextBox1.Width = anchoPanel - 5;
                   
                    int lineCount;
                    Button NouiBt, NnonBt;

                    int i = 1;
                    bool buttonVisibleAndEnabled = true;
                    // The age question is always the first group, and its answer comes from the
                    // birth date rather than a click.
                    if ((cb_produits.SelectedItem as Medicament).age_min > 0)
                    {
                        GroupBox newGroupBox = new GroupBox();
                        
                        Panel secondPanel = new Panel();
                        newGroupBox.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
                        newGroupBox.Location = new Point(2, my_y);
                        newGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                       
                        newGroupBox.Text = "Âge";
                        newGroupBox.Name = "gb_age";

                        pan_steps.Panel1.Controls.Add(newGroupBox);

                        // Creates a hidden panel in Panel2 at the same height as the group box.
                        secondPanel.Size = new Size(anchoPanel, interligne + 4);
                        secondPanel.Location = new Point(2, my_y);
                        secondPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                        secondPanel.Visible = false;
                        pan_steps.Panel1.Controls.Add(newGroupBox);
                        pan_steps.Panel2.Controls.Add(secondPanel);
                        secondPanelMyY = 20;


                        heightLabel = 0;
                        RichTextBox newLabel = new RichTextBox();
                        newLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
                        newLabel.Text = "Est-ce que la personne est âgée d'au moins " + (cb_produits.SelectedItem as Medicament).age_min.ToString() + " ans ?";
                        newLabel.BorderStyle = BorderStyle.None;

                        newLabel.BackColor = newGroupBox.BackColor;
                        newLabel.Size = new Size(anchoPanel, 10);
                        newLabel.ReadOnly = true;
                        newLabel.Name = "lab_age";


                        // The age question is always counted as one line.
                        lineCount = 1;
                    

                        newLabel.Height = (lineCount) * interligne;

                        NouiBt = new Button();
                        NouiBt.Text = "Oui";
                        NouiBt.Visible = true;
                        NouiBt.Size = new Size(40, 25);
                        NouiBt.Location = new Point(anchoPanel - 100, secondPanelMyY - 5);

                        NouiBt.Name = "bt_oui_age";

                        NouiBt.Click += new EventHandler(btClickOui);
                        ouiLstBouttons.Add(NouiBt.Name);
                        questionGender.Add("");

                        NnonBt = new Button();
                        NnonBt.Text = "Non";
                        NnonBt.Visible = true;
                        NnonBt.Size = new Size(40, 25);
                        NnonBt.Location = new Point(anchoPanel - 50, secondPanelMyY - 5);

                        NnonBt.Name = "bt_non_age";
                        NnonBt.Click += new EventHandler(btClickNon);
                        nonLstBouttons.Add(NnonBt.Name);

                        newLabel.Location = new Point(2, secondPanelMyY);
                        newLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                        secondPanelMyY += newLabel.Height;
                        newGroupBox.Controls.Add(newLabel);
                        newGroupBox.Controls.Add(NouiBt);
                        newGroupBox.Controls.Add(NnonBt);
                        // The label spans the whole group width and would otherwise cover the
                        // buttons.
                        NnonBt.BringToFront();
                        NouiBt.BringToFront();

                        heightLabel += newLabel.Height;
                        newGroupBox.Size = new Size(anchoPanel, heightLabel + 4 + 20);


                        my_y = my_y + newGroupBox.Height + 20;

                        groupeBoxProcess.Add(newGroupBox);
                        noPanels.Add(secondPanel);

                        // With an age question first, no step buttons start visible, because the
                        // checklist begins from the birth date.
                        buttonVisibleAndEnabled = false;
                    }

                    foreach (var process in (cb_produits.SelectedItem as Medicament).processes)
                    {
                        // && binds tighter than ||. A process is built unless it is one of the two
                        // end-information processes and has no steps.
                        if (process.name != "Indications de fin" && process.name != "Informations complémentaires" || process.steps.Count != 0)
                        {
                            GroupBox newGroupBox = new GroupBox();
                            newGroupBox.Width = anchoPanel;
                            // The hidden richTextBox1 measures wrapping. Its width (group width −
                            // 95) must match the visible label width set below, or the counted
                            // lines and the label height disagree.
                            richTextBox1.Width = newGroupBox.Size.Width - 85 - 10;
                            Panel secondPanel = new Panel();
                            newGroupBox.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
                            newGroupBox.Location = new Point(2, my_y);
                            newGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                            newGroupBox.Text = process.name;
                            newGroupBox.Visible = false;

                            // color has the form "R,G,B". int.Parse throws on a non-number,
                            // Color.FromArgb throws for values outside 0–255, and fewer than three
                            // parts throws IndexOutOfRangeException.
                            if (!process.color.Equals(""))
                            {
                                string[] parts = process.color.Split(',');
                                newGroupBox.BackColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
                            }

                            pan_steps.Panel1.Controls.Add(newGroupBox);

                            //je cree un second panel qui est la hauteur de l'ensemble des questions du process
                            secondPanel.Size = new Size(anchoPanel, interligne * process.steps.Count + 4);
                            secondPanel.Location = new Point(2, my_y);
                            secondPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                            secondPanel.Visible = false;

                            if (!process.color.Equals(""))
                            {
                                string[] parts = process.color.Split(',');
                                secondPanel.BackColor = Color.FromArgb(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
                            }

                            pan_steps.Panel1.Controls.Add(newGroupBox);
                            pan_steps.Panel2.Controls.Add(secondPanel);
                            secondPanelMyY = 20;
                            heightLabel = 0;


                            foreach (var step in process.steps)
                            {
                                RichTextBox newLabel = new RichTextBox();
                                newLabel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
                                newLabel.Text = step.question;
                                richTextBox1.Text = step.question;
                                newLabel.BorderStyle = BorderStyle.None;

                                newLabel.BackColor = newGroupBox.BackColor;
                                newLabel.Size = new Size(newGroupBox.Size.Width - 95, 10);
                                newLabel.ReadOnly = true;

                                // Regular question labels start hidden and are revealed one at a
                                // time. Labels of the two end-information processes stay visible,
                                // because their whole group stays hidden until the end.
                                if (process.name != "Indications de fin" && process.name != "Informations complémentaires")
                                {
                                    newLabel.Visible = false;
                                }

                                // Label names mirror the button names: "label__" instead of
                                // "bt_oui__" or "bt_non__", then process id, "__", step id.
                                // btClickOui finds a label by swapping the prefix, and btClickNon
                                // splits on "__". Ids must therefore not contain "__".
                                newLabel.Name = "label__" + process._id + "__" + step._id;

                                // The line count comes from the measuring box and is at least 1.
                                // Each line takes interligne pixels, so a question wrapping to 3
                                // lines gets a 75-pixel label.
                                lineCount = Math.Max(1, richTextBox1.GetLineFromCharIndex(richTextBox1.Text.Length) + 1);

                                newLabel.Height = (lineCount) * interligne;

                                newLabel.Location = new Point(2, secondPanelMyY);
                                newLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

                                if (process.name != "Indications de fin" && process.name != "Informations complémentaires")
                                {
                                    NouiBt = new Button();
                                    NouiBt.Text = "Oui";
                                    NouiBt.Visible = true;
                                    NouiBt.Size = new Size(40, 25);
                                    NouiBt.Location = new Point(anchoPanel - 100, secondPanelMyY - 5);
                                    NouiBt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                                    NouiBt.Name = "bt_oui__" + process._id + "__" + step._id;

                                    NouiBt.Click += new EventHandler(btClickOui);

                                    ouiLstBouttons.Add(NouiBt.Name);
                                    // Only the first regular step of a product without an age
                                    // question starts with visible buttons. Every later one is
                                    // revealed by btClickOui.
                                    NouiBt.Visible = buttonVisibleAndEnabled;

                                    questionGender.Add(step.only_female ? "F" : (step.only_male ? "M" : ""));

                                    NnonBt = new Button();
                                    NnonBt.Text = "Non";
                                    NnonBt.Visible = true;
                                    NnonBt.Size = new Size(40, 25);
                                    NnonBt.Location = new Point(anchoPanel - 50, secondPanelMyY - 5);
                                    NnonBt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                                    NnonBt.Name = "bt_non__" + process._id + "__" + step._id;
                                    NnonBt.Click += new EventHandler(btClickNon);
                                    nonLstBouttons.Add(NnonBt.Name);
                                    NnonBt.Visible = buttonVisibleAndEnabled;

                                    newGroupBox.Controls.Add(NouiBt);
                                    newGroupBox.Controls.Add(NnonBt);
                                    NouiBt.BringToFront();
                                    NnonBt.BringToFront();
                                }
                                secondPanelMyY += newLabel.Height;
                                newGroupBox.Controls.Add(newLabel);
                                heightLabel += newLabel.Height;
                                buttonVisibleAndEnabled = false;
                            }
                            // Group height is the sum of its label heights plus 24 (20 for the
                            // caption, 4 padding), and the next group starts 20 below it. Example:
                            // two one-line questions give 50 + 24 = 74, so my_y advances by 94.
                            newGroupBox.Size = new Size(anchoPanel, heightLabel + 4 + 20);
                            my_y = my_y + newGroupBox.Height + 20;
                          

                            groupeBoxProcess.Add(newGroupBox);
                            noPanels.Add(secondPanel);
                            // btClickOui looks up the names "fin" and "infos" to show these groups
                            // once the last question is answered.
                            if (process.name == "Indications de fin")
                            {
                                newGroupBox.Visible = false;
                                newGroupBox.Name = "fin";
                            }

                            else if (process.name == "Informations complémentaires")
                            {
                                newGroupBox.Visible = false;
                                newGroupBox.Name = "infos";
                            }

                            else
                            {
                                newGroupBox.Name = "gb_auto_" + i.ToString();
                                // The first regular group is shown at once only when there is no
                                // age question; otherwise it appears after the age answer. It
                                // reads steps[0], so that process needs at least one step.
                                if (i == 1 && (cb_produits.SelectedItem as Medicament).age_min <= 0)
                                {
                                    newGroupBox.Visible = true;
                                    ((RichTextBox)Controls.Find("label__" + process._id + "__" + process.steps[0]._id, true)[0]).Visible = true;
                                }

                                i++;
                            }
                        }
                    }

                    // The indication box goes below the last group. 105 reserves its height, and
                    // the 250 beyond that leaves room for the validator fields and the save
                    // button. Its width is set here too: under Mono the anchored box otherwise comes
                    // out 0 wide once pan_process is shown.
                    lab_commentaire.Location = new Point(2, my_y);
                    comments.Bounds = new Rectangle(2, my_y + 15, anchoPanel, 100);
                    my_y += 105;

                    pan_process.Height = my_y + 250;
                }
                lastSelectedMedicament = cb_produits.SelectedIndex;

                tb_nom_client.Focus();
            }
            else
            {
                // The checklist is kept, so the product of the checklist is chosen again.
                cb_produits.SelectedIndex = lastSelectedMedicament;
            }
        }

        /// <summary>
        /// The index in ouiLstBouttons of the furthest answered question; the question after it is
        /// the one on screen.
        /// </summary>
        int lastIndexClicked;
        private void btClickOui(object sender, EventArgs e)
        {

            tb_erreur.Visible = false;
            tb_erreur.Text = "";

            // The patient details are checked only on the first Oui and are read-only after that.
            // Locking them keeps the age answer and the sex-based skipping consistent with what
            // was entered.
            if (!tb_nom_client.ReadOnly)
            {
                if (!hasMinimalInfo())
                {
                    MessageBox.Show("Vous devez entrer le nom, prénom, le genre et la date de naissance du client avant de pouvoir continuer", "Données manquantes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    tb_nom_client.Focus();
                    return;
                }
            }

            tb_nom_client.ReadOnly = true;
            tb_prenom_client.ReadOnly = true;
            tb_naissance_client.ReadOnly = true;
            rad_female.Enabled = false;
            rad_male.Enabled = false;
            int currentBtnIndex = ouiLstBouttons.IndexOf(((Button)sender).Name);
            // Going back means answering Oui on an earlier question. That hides every later
            // question, from the one shown after the furthest answer (lastIndexClicked + 1,
            // clamped to the last index) down to the one just after this. Example: questions 0 to
            // 4 are answered and 5 is on screen. Oui on 2 hides 5, 4 and 3, then 3 is shown again
            // below as the next question.
            if (lastIndexClicked > currentBtnIndex)
            {
                for (int i = Math.Min(lastIndexClicked + 1, ouiLstBouttons.Count - 1); i > currentBtnIndex; i--)
                {
                    ((Button)Controls.Find(ouiLstBouttons[i], true)[0]).Visible = false;
                    ((Button)Controls.Find(nonLstBouttons[i], true)[0]).Visible = false;
                    string labelName = ((Button)Controls.Find(ouiLstBouttons[i], true)[0]).Name.Replace("bt_oui__", "label__");
                    ((RichTextBox)Controls.Find(labelName, true)[0]).Visible = false;
                    // A group box is hidden with its question only when it is not the group of the
                    // button just clicked.
                    if (!((Button)Controls.Find(ouiLstBouttons[i], true)[0]).Parent.Name.Equals(((Button)sender).Parent.Name))
                    {
                        ((Button)Controls.Find(ouiLstBouttons[i], true)[0]).Parent.Visible = false;
                    }
                }
            }
            lastIndexClicked = currentBtnIndex;
            ((Button)Controls.Find(nonLstBouttons[currentBtnIndex], true)[0]).Visible = false;
            if (currentBtnIndex < ouiLstBouttons.Count - 1)
            {
                // Questions limited to the other sex are skipped. Each one is shown greyed out
                // with both buttons disabled, and the index moves past it. Example: the patient is
                // female and the next two questions are "M". Both appear disabled and the third
                // becomes the one to answer. This depends on the sex buttons being locked above.
                while (currentBtnIndex < ouiLstBouttons.Count - 1 && !questionGender[currentBtnIndex+1].Equals("") && ((questionGender[currentBtnIndex + 1].Equals("F") && rad_male.Checked) || (questionGender[currentBtnIndex + 1].Equals("M") && rad_female.Checked)))
                {
                    ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Visible = true;
                    ((Button)Controls.Find(nonLstBouttons[currentBtnIndex + 1], true)[0]).Visible = true;
                    string labelName = ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Name.Replace("bt_oui__", "label__");
                    ((RichTextBox)Controls.Find(labelName, true)[0]).Visible = true;
                    ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Parent.Visible = true;
                    ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Enabled = false;
                    ((Button)Controls.Find(nonLstBouttons[currentBtnIndex + 1], true)[0]).Enabled = false;                  
                    ((RichTextBox)Controls.Find(labelName, true)[0]).Enabled = false;

                    currentBtnIndex += 1;
                }
                // lastIndexClicked includes any skipped questions, so going back later hides them
                // too.
                lastIndexClicked = currentBtnIndex;
                if (currentBtnIndex < ouiLstBouttons.Count - 1)
                {
                    ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Visible = true;
                    ((Button)Controls.Find(nonLstBouttons[currentBtnIndex + 1], true)[0]).Visible = true;
                    string labelName = ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Name.Replace("bt_oui__", "label__");
                    ((RichTextBox)Controls.Find(labelName, true)[0]).Visible = true;
                    ((Button)Controls.Find(ouiLstBouttons[currentBtnIndex + 1], true)[0]).Parent.Visible = true;
                }
            }

            // The last question has been reached, possibly through skipped ones. The indication
            // box, the "fin" and "infos" groups and the validator fields now appear.
            if (currentBtnIndex == ouiLstBouttons.Count - 1)
            {
                comments.Visible = true;
                lab_commentaire.Visible = true;
                if (Controls.Find("fin", true).Length != 0)
                {
                    ((GroupBox)Controls.Find("fin", true)[0]).Visible = true;
                }
                if (Controls.Find("infos", true).Length != 0)
                {
                    ((GroupBox)Controls.Find("infos", true)[0]).Visible = true;
                }
                comments.Focus();
                lab_validateur_mdp.Visible = true;
                lab_validateur_nom.Visible = true;
                tb_validateur_email.Visible = true;
                tb_validateur_carte.Visible = true;

            }
            else
            {
                
                // Going back from the end hides the end section again and empties the validator
                // fields, so they must be entered again.
                if (comments.Visible)
                {
                    comments.Visible = false;
                    lab_commentaire.Visible = false;
                    if (Controls.Find("fin", true).Length != 0)
                    {
                        ((GroupBox)Controls.Find("fin", true)[0]).Visible = false;
                    }
                    if (Controls.Find("infos", true).Length != 0)
                    {
                        ((GroupBox)Controls.Find("infos", true)[0]).Visible = false;
                    }
                    lab_validateur_mdp.Visible = false;
                    lab_validateur_nom.Visible = false;
                    tb_validateur_email.Visible = false;
                    tb_validateur_carte.Visible = false;
                    tb_validateur_email.Text = "";
                    tb_validateur_carte.Text = "";
                }
            }
        }


        /// <summary>
        /// Non does not advance. It shows the step's action, or the age message, in tb_erreur
        /// beside the question, so the checklist waits until Oui is given.
        /// </summary>
        private void btClickNon(object sender, EventArgs e)
        {
            Button myBt = (Button)sender;
            if (myBt.Name.Equals("bt_non_age"))
            {
                tb_erreur.Text = "L'âge du patient ne convient pas";
                tb_erreur.Visible = true;             
                return;
            }

            // "bt_non__p__s".Split("__") gives ["bt_non", "p", "s"].
            string processId = myBt.Name.Split("__")[1];
            string stepId = myBt.Name.Split("__")[2];
            foreach (var process in (cb_produits.SelectedItem as Medicament).processes)
            {
                if (processId.Equals(process._id))
                {
                    foreach (var step in process.steps)
                    {
                        if (stepId.Equals(step._id))
                        {
                            tb_erreur.Text = step.action;
                            tb_erreur.Visible = true;
                            // Panel2 sits beside Panel1 with the same top, so the group's Y plus
                            // the button's Y puts the message level with the question.
                            tb_erreur.Location = new Point(5, myBt.Parent.Location.Y + myBt.Location.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims the names in place. The birth date only has to reach 10 characters, the length of
        /// the full "00.00.0000" mask; its value is checked in tb_naissance_client_TextChanged.
        /// </summary>
        bool hasMinimalInfo()
        {
            tb_nom_client.Text = tb_nom_client.Text.Trim();
            tb_prenom_client.Text = tb_prenom_client.Text.Trim();

            return tb_nom_client.Text.Length > 0 && tb_prenom_client.Text.Length > 0 && tb_naissance_client.Text.Length > 9 && (rad_male.Checked || rad_female.Checked);
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void bt_print_Click(object sender, EventArgs e)
        {
            // Applies the same indication check as validation.
            if (comments.Text.Trim().Equals(""))
            {
                MessageBox.Show("Il n'est pas possible de continuer sans préciser l'indication", "Données manquantes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comments.Focus();
                return;
            }

            string category = (cb_produits.SelectedItem as Medicament).category;
            string nomProduit = (cb_produits.SelectedItem as Medicament).Nom;
            if (!Directory.Exists(commonStorage + "\\Documents\\" + category))
            {
                Directory.CreateDirectory(commonStorage + "\\Documents\\" + category);
            }
            if (!Directory.Exists(commonStorage + "\\Documents\\" + category))
            {
                MessageBox.Show("Impossible de créer le répertoire des documents: " + commonStorage + "\\Documents", "Dossier manquant", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The file name is product, last name and first name. Characters that Windows forbids
            // in file names are removed, except '<' and '>', which are replaced by letter
            // sequences.
            string fileName = nomProduit + "_" + tb_nom_client.Text + "_" + tb_prenom_client.Text + ".pdf";
            fileName = fileName.Replace("<", "ppq");
            fileName = fileName.Replace(">", "pgq");
            fileName = fileName.Replace(":", "");
            fileName = fileName.Replace("*", "");
            fileName = fileName.Replace("\"", "");
            fileName = fileName.Replace("\\", "");
            fileName = fileName.Replace("/", "");
            fileName = fileName.Replace("|", "");
            fileName = fileName.Replace("?", "");

            // The timestamp prefix ("yyyy_MM_dd_HH_mm_ss_") keeps saves apart unless two for the
            // same product and patient fall in the same second.
            fileName = commonStorage.TrimEnd('\\') + "\\Documents\\" + category + "\\" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + "_" + fileName;

            // The validator name is empty when no validator was recognised.
            string validateurName = validateur == null ? "" : (validateur.firstname + " " + validateur.name);
            string remplisseurName = this.myself.displayName();
            

            if (genererPdfProcessus(fileName, (cb_produits.SelectedItem as Medicament), tb_nom_client.Text + " " + tb_prenom_client.Text, validateurName, remplisseurName, rad_female.Checked, rad_male.Checked))
            {
                // Spire converts the PDFsharp file to PDF/A-3B under a "_A.pdf" name. The
                // unconverted file is deleted only when the converted one exists; otherwise the
                // unconverted file is opened.
                PdfStandardsConverter converter = new PdfStandardsConverter(fileName);
                string newName = fileName.Replace(".pdf", "_A.pdf"); 
                converter.ToPdfA3B(newName);

                if (File.Exists(newName))
                {
                    File.Delete(fileName);
                }
                else
                {
                    newName = fileName;
                }
                // ProcessStartInfo.UseShellExecute defaults to false on .NET 6, so it must be set
                // for a PDF to open. Mono 6.6 and later no longer hand a document to xdg-open
                // (mono/mono#17204), so away from Windows xdg-open is started with the path.
                using (System.Diagnostics.Process printProcess = new System.Diagnostics.Process())
                {
                    printProcess.StartInfo = new ProcessStartInfo
                    {
                        FileName = Path.DirectorySeparatorChar == '\\' ? newName : "xdg-open",
                        Arguments = Path.DirectorySeparatorChar == '\\' ? "" : "\"" + newName.Replace('\\', '/') + "\"",
                        UseShellExecute = true // Utilise le programme par défaut associé au fichier
                    };
                    printProcess.Start();
                }
            }
        }

        /// <summary>
        /// Draws the report on one page in millimetres. It lists only the questions that apply to
        /// the patient's sex, each with "Oui", since saving is only reachable after every question
        /// was answered Oui. It returns true whenever it finishes, and failures throw instead.
        /// </summary>
        bool genererPdfProcessus(string path, Medicament medicament, string patient, string validateur,string remplisseur,bool female, bool male)
        {
            PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
            document.Info.Title = "ZensaZa, Created with PDFsharp";
            PdfSharp.Pdf.PdfPage page = document.AddPage();
            var gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page, PdfSharp.Drawing.XGraphicsUnit.Millimeter);
            PdfSharp.Drawing.Layout.XTextFormatter tf = new PdfSharp.Drawing.Layout.XTextFormatter(gfx);
            PdfSharp.Drawing.XFont charteFont =  new PdfSharp.Drawing.XFont("Verdana", 10, PdfSharp.Drawing.XFontStyleEx.BoldItalic);
            PdfSharp.Drawing.XFont itemFont = new PdfSharp.Drawing.XFont("Verdana", 4, PdfSharp.Drawing.XFontStyleEx.Regular);
            PdfSharp.Drawing.XFont subTitleFont = new PdfSharp.Drawing.XFont("Verdana", 4, PdfSharp.Drawing.XFontStyleEx.Bold);
            PdfSharp.Drawing.XFont titleFont = new PdfSharp.Drawing.XFont("Verdana", 5, PdfSharp.Drawing.XFontStyleEx.Bold);

            int yPosition = 10;
            int characterPerLine = 80;

            gfx.DrawString("Rapport de processus " + medicament.Nom, titleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 15), PdfSharp.Drawing.XStringFormats.Center);
            yPosition=yPosition+8;
            gfx.DrawString(patient + " - " + DateTime.Today.ToShortDateString(), titleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 15), PdfSharp.Drawing.XStringFormats.Center);
            yPosition = yPosition + 20;


            if (medicament.age_min > 0)
            {
                gfx.DrawString("Est-ce que la personne est âgée d'au moins " + medicament.age_min.ToString() + " ans ?", itemFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 50, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                gfx.DrawString("Oui", itemFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(page.Width.Millimeter - 20, yPosition, 30, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                yPosition += 8;
            }

            int nombreQuestion = 0;
            foreach (Process oneProcess in medicament.processes)
            {
                if (oneProcess.name != "Indications de fin" && oneProcess.name != "Informations complémentaires")
                {
                    // Counting the applicable steps first means a process with none gets no
                    // heading.
                    nombreQuestion = 0;
                    foreach (Step procStep in oneProcess.steps)
                    {
                        // A step flagged neither female nor male applies to everyone.
                        if ((!procStep.only_female && !procStep.only_male) || (procStep.only_female && female) || (procStep.only_male && male))
                        {
                            nombreQuestion++;
                        }
                    }
                    if (nombreQuestion != 0) {
                        gfx.DrawString(oneProcess.name, subTitleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                        yPosition += 5;
                        
                        foreach (Step oneStep in oneProcess.steps)
                        {
                            if ((!oneStep.only_female && !oneStep.only_male) || (oneStep.only_female && female) || (oneStep.only_male && male))
                            {
                                if (oneStep.question.Length > characterPerLine)
                                {
                                    tf.DrawString(oneStep.question, itemFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 40, Math.Max(5 * (int)Math.Ceiling((double)oneStep.question.Length / characterPerLine), 5)), PdfSharp.Drawing.XStringFormats.TopLeft);
                                }
                                else
                                {
                                    tf.DrawString(oneStep.question, itemFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 40, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                                }
                                tf.DrawString("Oui", itemFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(page.Width.Millimeter - 20, yPosition, 30, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                                // The height allows 5 mm per 80 characters, with a minimum of 5
                                // mm. Example: a 170-character question takes ceil(170/80) = 3
                                // lines, so 15 mm.
                                yPosition += Math.Max(5 * (int)Math.Ceiling((double)oneStep.question.Length / characterPerLine), 5);
                            }
                        }
                        yPosition += 3;
                    }
                }
            }


            if (!comments.Text.Equals(""))
            {
                gfx.DrawString("Indication", subTitleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
                yPosition += 5;
                // The box allows 5 mm per line of the indication, counting lines by '\n'.
                tf.DrawString(comments.Text, subTitleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 5 * (comments.Text.Split('\n').Length)), PdfSharp.Drawing.XStringFormats.TopLeft);
                yPosition = yPosition + 5 * (comments.Text.Split('\n').Length) + 3;
            }

            gfx.DrawString("Questionnaire rempli par : " + remplisseur, subTitleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 5), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPosition =yPosition+5;
            gfx.DrawString("Questionnaire validé par : " + validateur, subTitleFont, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(10, yPosition, page.Width.Millimeter - 20, 5), PdfSharp.Drawing.XStringFormats.TopLeft);

            document.Save(path);
            document.Close();
            return true;
        }

        private void tb_nom_client_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !tb_nom_client.Text.Equals(""))
            {
                tb_nom_client.Text = tb_nom_client.Text.Trim();
                tb_prenom_client.Focus();
            }
        }

        private void tb_prenom_client_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !tb_prenom_client.Text.Equals(""))
            {
                tb_prenom_client.Text = tb_prenom_client.Text.Trim();
                tb_naissance_client.Focus();
            }
        }

        private void tb_naissance_client_Enter(object sender, EventArgs e)
        {
  
            // "  .  ." is the text of the empty date mask. The caret is moved to the start through
            // BeginInvoke, so the move runs after the Enter event has finished.
            if (tb_naissance_client.Text.Equals("  .  ."))
            {
                BeginInvoke((MethodInvoker)(() => { tb_naissance_client.Select(0, 0); }));
            }
        }

        private void tb_naissance_client_TextChanged(object sender, EventArgs e)
        {
            if ((cb_produits.SelectedItem as Medicament).age_min > 0)
            {
                // Only a full 10-character date is evaluated, and DateTime.Parse reads it with the
                // current culture's date order. Shorter text, or text Tools.isDate rejects, goes
                // to the else branch. That branch shows the unsuitable-age message while the date
                // is still being typed.
                if (Tools.isDate(tb_naissance_client.Text) && tb_naissance_client.Text.Length == 10)
                {
                    int age = Tools.age(DateTime.Parse(tb_naissance_client.Text));
                    if (age >= (cb_produits.SelectedItem as Medicament).age_min)
                    {
                        ((RichTextBox)Controls.Find("lab_age", true)[0]).Text = "Est-ce que la personne est âgée d'au moins " + (cb_produits.SelectedItem as Medicament).age_min.ToString() + " ans ? (oui: " + age.ToString() + ((age > 1) ? " ans" : " an")+")";

                        ((Button)Controls.Find("bt_oui_age", true)[0]).Visible = true;
                        tb_erreur.Text = "";
                        tb_erreur.Visible = false;
                        ((Button)Controls.Find("bt_non_age", true)[0]).Visible = false;
                        // Answering the age question runs btClickOui, which also applies the
                        // patient-details check. If the name, first name or sex is still empty,
                        // the missing-data message appears and nothing advances. Once that check
                        // passes, the birth date becomes read-only, so this branch can succeed
                        // only once per checklist.
                        btClickOui((Button)Controls.Find("bt_oui_age", true)[0],null);
                    }
                    else
                    {
                        ((RichTextBox)Controls.Find("lab_age", true)[0]).Text = "Est-ce que la personne est âgée d'au moins " + (cb_produits.SelectedItem as Medicament).age_min.ToString() + " ans ?";
                        ((Button)Controls.Find("bt_non_age", true)[0]).Visible = true;
                        tb_erreur.Text = "L'âge du patient ne convient pas";
                        tb_erreur.Visible = true;
                        Button myBt = (Button)Controls.Find("bt_non_age", true)[0];
                        tb_erreur.Location = new Point(5, myBt.Parent.Location.Y + myBt.Location.Y);
                        ((Button)Controls.Find("bt_oui_age", true)[0]).Visible = false;
                        btClickNon((Button)Controls.Find("bt_non_age", true)[0], null);
                    }
                }
                else
                {
                    if (Controls.Find("lab_age", true).Length != 0)
                    {
                        ((RichTextBox)Controls.Find("lab_age", true)[0]).Text = "Est-ce que la personne est âgée d'au moins " + (cb_produits.SelectedItem as Medicament).age_min.ToString() + " ans ?";
                        ((Button)Controls.Find("bt_non_age", true)[0]).Visible = true;
                        tb_erreur.Text = "L'âge du patient ne convient pas";
                        tb_erreur.Visible = true;
                        Button myBt = (Button)Controls.Find("bt_non_age", true)[0];
                        tb_erreur.Location = new Point(5, myBt.Parent.Location.Y + myBt.Location.Y);
                        ((Button)Controls.Find("bt_oui_age", true)[0]).Visible = false;
                        btClickNon((Button)Controls.Find("bt_non_age", true)[0], null);
                    }
                }
            }
        }

        /// <summary>
        /// KeyUp runs on every key release, so the missing-indication message comes up on any key
        /// while the indication is empty.
        /// </summary>
        private void tb_validateur_carte_KeyUp(object sender, KeyEventArgs e)
        {
            if (comments.Text.Trim().Equals(""))
            {
                MessageBox.Show("Il n'est pas possible de continuer sans préciser l'indication", "Données manquantes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comments.Focus();
                return;
            }

            if (!tb_validateur_carte.Text.Equals("") && e.KeyCode == Keys.Enter)
            {
                // On success, checkValidateur fills validateur, whose name bt_print_Click puts in
                // the report.
                if (dbLocal.checkValidateur(tb_validateur_email.Text, tb_validateur_carte.Text, out validateur))
                {
                    comments.ReadOnly = true;
                    tb_validateur_carte.ReadOnly = true;
                    tb_validateur_email.ReadOnly = true;
                    // Disabling every group box in Panel1 freezes the answers once validated. The
                    // save button appears only after this.
                    foreach (Control c in pan_steps.Panel1.Controls)
                    {
                        if (c is GroupBox)
                        {
                            c.Enabled = false;
                        }
                    }
                    bt_print.Visible = true;
                }
                else
                {
                    MessageBox.Show("Le validateur n'est pas reconnu", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bt_print.Visible = false;
                }
            }
        }

        private void tb_validateur_carte_Enter(object sender, EventArgs e)
        {
            if (comments.Text.Trim().Equals(""))
            {
                MessageBox.Show("Il n'est pas possible de continuer sans préciser l'indication", "Données manquantes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comments.Focus();
                return;
            }
        }

        private void tb_validateur_email_Enter(object sender, EventArgs e)
        {
            if (comments.Text.Trim().Equals(""))
            {
                MessageBox.Show("Il n'est pas possible de continuer sans préciser l'indication", "Données manquantes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                comments.Focus();
                return;
            }
        }
    }
}
