/*
 * Loads, saves, copies and soft-deletes medicines held in the MySQL tables medicament, process and
 * step, keeping each medicine's ordered processes and their steps as in-memory lists. Reads
 * rebuild the process list from one joined query per medicine, starting a new Process whenever the
 * process id changes from one row to the next. update writes the lists back by disabling the old
 * rows and inserting the current lists again. Each database method opens its own Db, closes it in
 * finally, and on an exception emails the message and stack trace instead of throwing. Deleting
 * never removes rows; it sets disabled = true.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace ZensaZa
{
    public class Medicament
    {
        /// <summary>
        /// Starts as empty rather than null for instances built by the two-argument constructor.
        /// </summary>
        public string category = "";


        /// <summary>
        /// An ordered list: update stores each process's index in this list as its position, so
        /// reordering the list reorders the saved procedures.
        /// </summary>
        public List<Process> processes;
        public int age_min;
        public byte[] image;
        public DateTime? lastUpdate;
        public string sourceId;
        /// <summary>
        /// Mirrors the disabled column and is set only by the constructors that take it.
        /// </summary>
        public bool deleted;

        /// <summary>
        /// Minimal form used for newly created medicines and for the deleted list; age_min stays 0
        /// and image stays null.
        /// </summary>
        public Medicament(string id, string nom)
        {
            this.Id = id;
            this.Nom = nom;
            this.processes = new List<Process>();
        }

        public Medicament(string id, string nom, string age, byte[] image, string category)
        {
            this.Id = id;
            this.Nom = nom;
            // age arrives as text, and anything Tools.isInt rejects becomes 0. For example, "12"
            // gives 12 and "" gives 0.
            this.age_min = (Tools.isInt(age) ? int.Parse(age) : 0);
            this.image = image;
            this.processes = new List<Process>();
            this.category = category;
        }

        public Medicament(string id, string nom, string age, byte[] image, string category, DateTime? lastUpdate, bool disabled)
        {
            this.Id = id;
            this.Nom = nom;
            this.age_min = (Tools.isInt(age) ? int.Parse(age) : 0);
            this.image = image;
            this.processes = new List<Process>();
            this.lastUpdate = lastUpdate;
            this.category = category;
            this.deleted = disabled;
        }

        public Medicament(string id, string nom, string age, byte[] image, string category, DateTime? lastUpdate, string sourceId, bool disabled)
        {
            this.Id = id;
            this.Nom = nom;
            this.age_min = (Tools.isInt(age) ? int.Parse(age) : 0);
            this.image = image;
            this.processes = new List<Process>();
            this.lastUpdate = lastUpdate;
            this.category = category;
            this.sourceId = sourceId;
            this.deleted = disabled;
        }

        public string Nom
        {
            get;
            set;
        }
        public string Id
        {
            get;
            set;
        }

        public static Medicament create(string nom)
        {
            Db db = new Db();
            try
            {
                // This code treats the value from db.execute as the new row id, with -1 meaning
                // the insert failed, in which case null is returned.
                long id = db.execute("INSERT INTO medicament (nom, created, last_update) VALUES ('" + MySqlHelper.EscapeString(nom) + "', NOW(), NOW());");
                if (id != -1)
                {
                    return new Medicament(id.ToString(), nom);
                }
            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 51 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            return null;
        }

        /// <summary>
        /// When withDeleted is true, disabled medicines are returned too. In both cases rows with
        /// an empty nom are left out, because NOT LIKE '' with no wildcard excludes only the empty
        /// string.
        /// </summary>
        public static List<Medicament> getMedicamentsCommuns(bool withDeleted)
        {
            List<Medicament> medicaments = new List<Medicament>();
            Db db = new Db();

            byte[] img = null;
            try
            {
                MySqlDataReader rdr;
                if (withDeleted)
                {
                    rdr = db.select("SELECT id, nom, age_min, image, category, last_update, disabled FROM medicament WHERE nom NOT LIKE '' ORDER BY nom ASC");
                }
                else
                {
                    rdr = db.select("SELECT id, nom, age_min, image, category, last_update, disabled FROM medicament WHERE nom NOT LIKE '' AND disabled IS NOT true ORDER BY nom ASC");
                }
                while (rdr.Read())
                {
                    // Reset on every row so that a medicine without an image does not take the
                    // previous row's bytes.
                    img = null;
                    if (rdr["image"] != System.DBNull.Value)
                    {
                        img = (byte[])rdr["image"];
                    }
                    // last_update and disabled are parsed from their string forms, so a null or
                    // unparsable value throws and ends the whole load.
                    medicaments.Add(new Medicament(rdr["id"].ToString(), rdr["nom"].ToString(), rdr["age_min"].ToString(), img, rdr["category"].ToString(), DateTime.Parse(rdr["last_update"].ToString()), bool.Parse(rdr["disabled"].ToString())));
                }

                // Closed before the per-medicine selects below, which reuse the same Db.
                rdr.Close();

                string lastId = "";
                for (int i = 0; i < medicaments.Count; i++)
                {
                    // One query per medicine. The LEFT JOIN yields a row with null step columns
                    // for a process that has no step rows, and rows come sorted by process
                    // position, then step position.
                    rdr = db.select("SELECT process.id as pid, process.color as pcolor, process.name as pname, process.position as pposition, process.is_additionnal_informations as is_additionnal_informations,  step.id as sid, step.position as sposition, question, action, female, male FROM process LEFT JOIN step ON process.id=step.process WHERE process.medicament='" + MySqlHelper.EscapeString(medicaments[i].Id) + "' AND process.disabled IS NOT true AND step.disabled IS NOT true ORDER BY process.position ASC, step.position ASC;");
                    while (rdr.Read())
                    {
                        // A new Process begins whenever pid differs from the previous row's pid;
                        // later rows with the same pid fill in the last process in the list.
                        if (lastId != rdr["pid"].ToString())
                        {
                            lastId = rdr["pid"].ToString();
                            // The constructor's position is the list index, but it is overwritten
                            // from pposition just below.
                            medicaments[i].processes.Add(new Process(medicaments[i].processes.Count));
                        }
                        int index = medicaments[i].processes.Count - 1;
                        medicaments[i].processes[index].name = rdr["pname"].ToString();
                        medicaments[i].processes[index].color = rdr["pcolor"].ToString();
                        medicaments[i].processes[index].position = int.Parse(rdr["pposition"].ToString());
                        medicaments[i].processes[index].is_additionnal_informations = bool.Parse(rdr["is_additionnal_informations"].ToString());
                        // A null sid becomes "" through ToString and marks a process with no step;
                        // that process is kept with an empty steps list.
                        if (!rdr["sid"].ToString().Equals(""))
                        {
                            medicaments[i].processes[index].steps.Add(new Step(rdr["sid"].ToString(), rdr["question"].ToString(), rdr["action"].ToString(), rdr["sposition"].ToString(), bool.Parse(rdr["female"].ToString()), bool.Parse(rdr["male"].ToString())));
                        }
                    }
                    rdr.Close();
                }
            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 113 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            // After an exception this list holds whatever medicines and processes were read before
            // it.
            return medicaments;
        }

        public bool isSame(Medicament m)
        {
            // Identity is the Id string alone; names and contents are not compared.
            return m.Id == this.Id;
        }


        /// <summary>
        /// Saves by replacing: all current steps and processes are soft-disabled, the medicine row
        /// is updated, then every in-memory process and step is inserted again with new ids. The
        /// steps run in one transaction, so a failure part way leaves the medicine as it was.
        /// Returns false on error.
        /// </summary>
        public bool update()
        {
            string sql = "";
            Db db = new Db();
            try
            {

                db.execute("START TRANSACTION;");
                sql = "UPDATE step SET disabled = true WHERE process IN (SELECT id FROM process WHERE medicament = '" + MySqlHelper.EscapeString(Id) + "');";
                // A -1 result is turned into an exception carrying the SQL text, which sends
                // control to the ROLLBACK and puts the failing statement into the emailed message.
                if (db.execute(sql) == -1) throw new Exception(sql);

                sql = "UPDATE process SET disabled = true WHERE medicament='" + MySqlHelper.EscapeString(Id) + "';";
                if (db.execute(sql) == -1) throw new Exception(sql);

                sql = "UPDATE medicament SET category = '" + MySqlHelper.EscapeString(category) + "', last_update=NOW(), age_min=" + age_min + ", image=@image WHERE id ='" + MySqlHelper.EscapeString(Id) + "';";
                // The image is passed through the @image parameter of saveWithImage rather than
                // written into the SQL text.
                if (db.saveWithImage(sql, this.image) == -1) throw new Exception(sql);

                long processId, stepId;
                // Positions are renumbered from 0 in list order, and Process.position is not
                // written. For example, processes [A, B] are stored at 0 and 1 whatever their
                // position fields hold.
                int indexProcess = 0, indexStep = 0;
                foreach (Process p in this.processes)
                {
                    // is_additionnal_informations is recomputed from the name: only a process
                    // named exactly "Informations complémentaires" gets true. The C# bool is
                    // concatenated into the SQL as True or False.
                    sql = "INSERT INTO process (medicament, position, color, name, is_additionnal_informations) VALUES ('" + MySqlHelper.EscapeString(Id) + "'," + indexProcess + ",'" + MySqlHelper.EscapeString(p.color) + "','" + MySqlHelper.EscapeString(p.name) + "', " + (p.name.Equals("Informations complémentaires")) + ");";

                    // The returned id of the new process row links the steps inserted below to it.
                    processId = db.execute(sql);
                    if (processId == -1) throw new Exception(sql);
                    // Step positions restart at 0 for each process.
                    indexStep = 0;
                    foreach (Step s in p.steps)
                    {
                        sql = "INSERT INTO step (process, question, action, position, female, male) VALUES (" + processId +
                            ",'" + MySqlHelper.EscapeString(s.question) + "','" + MySqlHelper.EscapeString(s.action) + "'," + indexStep + "," + s.only_female + "," + s.only_male + ");";
                        if (db.execute(sql) == -1) throw new Exception(sql);
                        indexStep++;
                    }
                    indexProcess++;
                }
                if (db.execute("COMMIT;") == -1) throw new Exception("COMMIT;");
                return true;
            }
            catch (Exception e)
            {
                // Undoes every statement since START TRANSACTION, including the disabling of the
                // old steps and processes.
                db.execute("ROLLBACK;");
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 169 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            return false;
        }

        /// <summary>
        /// Soft-deletes the steps, then the processes, then the medicine row, as three separate
        /// statements outside any transaction. It returns true once all three have run without an
        /// exception.
        /// </summary>
        public bool delete()
        {
            string sql = "";
            Db db = new Db();
            try
            {
                sql = "UPDATE step SET disabled = true WHERE process IN (SELECT id FROM process WHERE medicament = '" + MySqlHelper.EscapeString(Id) + "');";
                db.execute(sql);

                sql = "UPDATE process SET disabled = true WHERE medicament='" + MySqlHelper.EscapeString(Id) + "';";
                db.execute(sql);

                sql = "UPDATE medicament SET disabled = true WHERE id ='" + MySqlHelper.EscapeString(Id) + "';";
                db.execute(sql);
                return true;
            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 180 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            return false;
        }

        /// <summary>
        /// Creates a new medicine named nom with the source's age_min and category but no image. It
        /// then copies the source's enabled processes and steps into memory and saves them through
        /// update, which gives them new ids.
        /// </summary>
        public static Medicament copy(Medicament source, string nom)
        {
            Db db = new Db();
            try
            {
                long id = db.execute("INSERT INTO medicament (nom, age_min, created, last_update, category) VALUES ('" + MySqlHelper.EscapeString(nom) + "'," + source.age_min + ", NOW(), NOW(), '" + MySqlHelper.EscapeString(source.category) + "');");
                if (id != -1)
                {
                    Medicament m = new Medicament(id.ToString(), nom, source.age_min.ToString(), null, source.category);

                    // The inner JOIN starts from step, so a source process with no enabled step is
                    // not copied.
                    MySqlDataReader rdr = db.select("SELECT process.id as pid, step.position as spos, process.position as ppos, color, name, question, action, female, male FROM step JOIN process ON step.process = process.id WHERE step.disabled IS NOT TRUE AND process.disabled IS NOT TRUE AND process.medicament ='" + MySqlHelper.EscapeString(source.Id) + "' ORDER BY process.position, step.position");
                    List<string> ids = new List<string>();

                    while (rdr.Read())
                    {
                        // ids records each process id already turned into a Process. A new Process
                        // is appended the first time a pid appears, and each row's step goes to
                        // the last one. For example, rows A, A, B yield two processes holding two
                        // steps and one step.
                        if (!ids.Contains(rdr["pid"].ToString()))
                        {
                            m.processes.Add(new Process(m.processes.Count, rdr["name"].ToString(), rdr["color"].ToString()));
                            ids.Add(rdr["pid"].ToString());
                        }
                        // Steps are built without an id or position; update assigns both when it
                        // inserts them.
                        m.processes[m.processes.Count - 1].steps.Add(new Step(rdr["question"].ToString(), rdr["action"].ToString(), bool.Parse(rdr["female"].ToString()), bool.Parse(rdr["male"].ToString())));
                    }
                    rdr.Close();

                    // A failed copy of the procedures returns null, as a failed insert does.
                    return m.update() ? m : null;
                }
            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 51 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            // Reached when the insert returns -1 or an exception is caught.
            return null;
        }

        /// <summary>
        /// Reloads this instance's fields and processes from the database by Id. If no row has that
        /// Id, the scalar fields keep their values, but processes is still replaced by whatever the
        /// process query finds.
        /// </summary>
        public void recharger()
        {
            Db db = new Db();
            try
            {

                MySqlDataReader rdr = db.select("SELECT id, nom, age_min, image, category FROM medicament WHERE id = '" + MySqlHelper.EscapeString(Id) + "'");
                while (rdr.Read())
                {
                    Nom = rdr["nom"].ToString();
                    // Unlike the constructors, this parses age_min directly, so a non-numeric
                    // value throws and stops the reload here.
                    age_min = int.Parse(rdr["age_min"].ToString());
                    category = rdr["category"].ToString();
                    image = null;
                    if (rdr["image"] != System.DBNull.Value)
                    {
                        image = (byte[])rdr["image"];
                    }
                }

                rdr.Close();

                string lastId = "";
                // The list is replaced before the query runs, so an exception while reading leaves
                // a partly filled list.
                processes = new List<Process>();
                // Groups rows the same way as getMedicamentsCommuns, but
                // is_additionnal_informations is not selected. It therefore stays false on the
                // rebuilt processes, and the steps get no id or position.
                rdr = db.select("SELECT process.id as pid, process.color as pcolor, process.name as pname, process.position as pposition, step.id as sid, step.position as sposition, question, action, female, male FROM process LEFT JOIN step ON process.id=step.process WHERE process.medicament='" + MySqlHelper.EscapeString(Id) + "' AND process.disabled IS NOT true AND step.disabled IS NOT true ORDER BY process.position ASC, step.position ASC;");
                while (rdr.Read())
                {
                    if (lastId != rdr["pid"].ToString())
                    {
                        lastId = rdr["pid"].ToString();
                        processes.Add(new Process(processes.Count));
                    }
                    int index = processes.Count - 1;
                    processes[index].name = rdr["pname"].ToString();
                    processes[index].color = rdr["pcolor"].ToString();
                    processes[index].position = int.Parse(rdr["pposition"].ToString());
                    if (!rdr["sid"].ToString().Equals(""))
                    {
                        processes[index].steps.Add(new Step(rdr["question"].ToString(), rdr["action"].ToString(), bool.Parse(rdr["female"].ToString()), bool.Parse(rdr["male"].ToString())));
                    }
                }
                rdr.Close();
            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 113 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
        }

        /// <summary>
        /// Lists only disabled medicines and fills in just id and nom; the other selected columns
        /// are not read, and processes stay empty.
        /// </summary>
        public static List<Medicament> getDeletedCommuns()
        {
            List<Medicament> medicaments = new List<Medicament>();
            Db db = new Db();
            try
            {
  
                MySqlDataReader rdr = db.select("SELECT id, nom, age_min, image, category, last_update, disabled FROM medicament WHERE disabled = true ORDER BY nom ASC");
                while (rdr.Read())
                {
                    medicaments.Add(new Medicament(rdr["id"].ToString(), rdr["nom"].ToString()));
                }

                rdr.Close();

            }
            catch (Exception e)
            {
                Tools.sendEmail("support zensaZa", "support@vendor.example", "Erreur ligne 113 Medicament.cs", e.Message + e.StackTrace);
            }
            finally
            {
                db.close();
            }
            return medicaments;
        }
    }
}
