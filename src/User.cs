/*
 * Holds one account's identity, role flags and credential fields and writes them through DbLocal.
 * saveLocal inserts a row when id is empty and updates that row otherwise, refusing a duplicate
 * email. The reset and password-change methods update single columns of the row keyed by id.
 */
using System;
using System.Windows.Forms;

namespace ZensaZa
{
    public class User
    {
        public bool isSuperUser;

        public bool isValidateur;
        public bool isResponsable;
        public bool isLocal;

        public bool isActif;
        public bool passwordMustChange;


        

        public string email="";
        public string name="";
        public string firstname="";
        public string card="";
        public string id="";
        public string hash = "";

        public string displayName()
        {
            return this.firstname + " " + this.name;
        }

        /// <summary>
        /// Role and status flags are written as "1"/"0" and the email is stored lower-cased; card,
        /// hash and passwordMustChange are not part of this save. Any other value returned is
        /// whatever db.insert or db.update gave.
        /// </summary>
        public long saveLocal(DbLocal db)
        {
            //-1 erreur inconnue
            //-2 email déjà utilisée
            try
            {
                if (this.id.Equals(""))
                {
                    // A new user is checked with no id, while an existing user passes its own id.
                    if (db.isUnique(this.email, null))
                    {
                        return db.insert(new string[] { "name", "firstname", "email", "actif", "validateur", "responsable" }, new string[] { this.name, this.firstname, this.email.ToLower(), this.isActif ? "1" : "0", this.isValidateur ? "1" : "0", this.isResponsable ? "1" : "0" }, "user");
                    }
                    else
                    {
                        return -2;
                    }
                }
                else
                {
                    if (db.isUnique(this.email, this.id))
                    {
                        return db.update(new string[] { "name", "firstname", "email", "actif", "validateur", "responsable" }, new string[] { this.name, this.firstname, this.email.ToLower(), this.isActif ? "1" : "0", this.isValidateur ? "1" : "0", this.isResponsable ? "1" : "0" }, this.id);
                    }
                    else
                    {
                        return -2;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from DbLocal, is mailed to support with the user's
                // name, email and stack trace before -1 is returned; if sending that mail fails
                // too, its exception escapes.
                Tools.sendEmail("support zensaZa", "info@clinic-mail.example", "Fichier Users.cs, ligne 31, Erreur lors de la création d'un utilisateur en local", this.name + "-" + this.firstname + "-" + this.email + " - " + ex.Message + ex.StackTrace, new string[] { });
                return -1;
            }
        }

        /// <summary>
        /// Writes the hash already set on this object and sets passwordMustChange to 1, so set hash
        /// before calling; id must name a saved row.
        /// </summary>
        public void resetPassword(DbLocal db)
        {
            db.update(
                    new string[] {
                    "passwordMustChange",
                    "hash"
                    },
                    new string[] {
                   "1",
                   this.hash
                    },
                    this.id);
        }

        /// <summary>
        /// Stores the card value currently on this object; nothing is generated here.
        /// </summary>
        public void resetCard(DbLocal db)
        {
            db.update(
                    new string[] {
                    "card",
                    },
                    new string[] {
                   this.card
                    },
                    this.id);
            
        }

        /// <summary>
        /// Writes only when the dialog returns OK. The new hash is computed from the id and the
        /// entered password, and the must-change flag is cleared. Cancelling returns false and
        /// writes nothing.
        /// </summary>
        public bool changePasswordLocal(DbLocal db)
        {
            ChangePassword cp = new ChangePassword();
            if (cp.ShowDialog() == DialogResult.OK)
            {
                db.update(
                    new string[] {
                    "passwordMustChange",
                    "hash"
                    },
                    new string[] {
                   "0",
                   DbLocal.calculateHash(this.id, cp.getNewPassword())
                    },
                    this.id);

                return true;
            }
            return false;
        }

    }




}
