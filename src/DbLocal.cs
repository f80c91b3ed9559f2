/*
 * Keeps a local SQLite copy of users and of medicaments with their processes and steps, and signs
 * users in against it. setDatabaseFile opens the one shared connection and upgrades the schema, so
 * it must run before any other call. Sign-in compares Tools.CreateMD5 of salt, user id and secret
 * with the stored hash or card column. synchroniserDb pulls the common medicament list: new
 * entries are inserted through insert, and changed or deleted ones are soft-disabled through
 * disableMedicament. getMedicamentsFromCategory rebuilds the medicament, process and step tree
 * from one joined query per medicament. Most failures are swallowed and reported by email through
 * Tools.sendEmail, and the method then returns -1, false or null.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZensaZa
{  
  public class DbLocal
  {
    /// <summary>
    /// Shared connection used by every query; it is created and opened by setDatabaseFile.
    /// </summary>
    private SqliteConnection con;
    /// <summary>
    /// Path as given by the caller, before any separator conversion.
    /// </summary>
    private string cs = "";

    /**
     * Create the database if not created
     */
    public void setDatabaseFile(string cs)
    {
      this.cs = cs;
      // SQLite gets the path with this system's separator: the callers build it with backslashes.
      con = new SqliteConnection("Data Source=" + cs.Replace('\\', Path.DirectorySeparatorChar));
      con.Open();
      if (con.State == System.Data.ConnectionState.Closed)
      {
        con.Open();
      }
      if(con.State == System.Data.ConnectionState.Closed)
      {
        MessageBox.Show("Erreur, la base de données n'a pas pu être ouverte.", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }    
      // Runs on every open, so columns added by later schema changes exist before any query reads
      // them.
      updateLocalSchemaIfNeeded();    
    }

    /**
     * Check if email and password match
     */
    public bool checkUser(string email, string password, out User user)
    {
      user = null;
      try
      {
        // Email is matched exactly as a parameter, so stored emails must already be lowercase to
        // be found.
        string sql = "SELECT id, hash, passwordMustChange, validateur, name, firstname, email, responsable FROM user WHERE email = @Email AND actif IS TRUE;";
        if (con.State == System.Data.ConnectionState.Closed)
        {
          con.Open();
        }
        SqliteCommand cmd = new SqliteCommand(sql, con);
        cmd.Parameters.AddWithValue("Email", email.ToLower());
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
          // The hash is salted with this row's id, so the same password gives a different hash for
          // each user; the first matching row wins.
          if (email.ToLower().Equals(reader["email"].ToString()) && checkPassword(reader["hash"].ToString(), password, reader["id"].ToString()))
          {
            //password is ok so now we can read the rest of the data                 
            user = new User();
            user.id = reader["id"].ToString();
            user.name = reader["name"].ToString();
            user.firstname = reader["firstname"].ToString();
            // Takes the caller's email unchanged, not the lowercased one used for the lookup.
            user.email = email;
            user.isValidateur = Tools.sqliteBool(reader["validateur"].ToString());
            user.isResponsable = Tools.sqliteBool(reader["responsable"].ToString());
            user.passwordMustChange = Tools.sqliteBool(reader["passwordMustChange"].ToString());
            user.isLocal = true;
            reader.Close();
            return true;
          }
        }
        reader.Close();
      }
      catch (Exception)
      {
      }
      // Also returned when any exception was swallowed above, so a database error looks the same
      // as a wrong password.
      return false;
    }

    /// <summary>
    /// chek if the card and PIN match
    /// </summary>
    /// <param name="password">PIN</param>
    /// <param name="user">return the user found</param>
    /// <returns></returns>
    public bool checkCard(string password, out User user)
    {
      user = null;
      try
      {
        // Cards carry no email, so every active user is scanned and the PIN is hashed with each
        // row's id until one equals the stored card value.
        string sql = "SELECT id, card, passwordMustChange, validateur, name, firstname, email, responsable FROM user WHERE actif IS TRUE;";
        SqliteCommand cmd = new SqliteCommand(sql, con);
        SqliteDataReader reader = cmd.ExecuteReader();
        while (reader.Read())
        {
          // Example: for id 7 and PIN 1234 the string hashed is salt + "7" + "1234".
          if (Tools.CreateMD5(Tools.salt + reader["id"].ToString() + password).Equals(reader["card"]))
          {
            user = new User();
            user.id = reader["id"].ToString();
            user.name = reader["name"].ToString();
            user.firstname = reader["firstname"].ToString();
            user.email = reader["email"].ToString();
            user.isValidateur = Tools.sqliteBool(reader["validateur"].ToString());
            user.isResponsable = Tools.sqliteBool(reader["responsable"].ToString());
            user.passwordMustChange = Tools.sqliteBool(reader["passwordMustChange"].ToString());
            user.isLocal = true;
            reader.Close();
            return true;
          }
        }
        reader.Close();
      }
      catch (Exception e)
      {
        Tools.sendEmail("info@vendor.example", "info@vendor.example", "Error", e.Message + " " + e.StackTrace);
      }
      return false;
    }

    public void close()
    {
      con.Close();
    }

    /// <summary>
    /// Any exception, such as a null stored hash, gives false instead of failing the sign-in flow.
    /// </summary>
    private bool checkPassword(string savedPasswordHash, string password, string userId)
    {
      try
      {
        return savedPasswordHash.Equals(calculateHash(userId, password));
      }
      catch(Exception)
      {
      }
      return false;
    }

    /// <summary>
    /// return the result of a select, field are get with $var["matching field"]
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public SqliteDataReader select(string sql)
    {
      try
      {
        SqliteCommand cmd = new SqliteCommand(sql, con);
        return cmd.ExecuteReader();
      }
      catch (Exception e)
      {
        Tools.sendEmail("info@vendor.example", "info@vendor.example", "Error", e.Message + " " + e.StackTrace + " " + sql);
      }
      return null;
    }

    /// <summary>
    /// Insert data in the table using field name and value, return the id of the inserted row
    /// </summary>
    /// <param name="fields">name of the fields in an array</param>
    /// <param name="values">values to insert in an array</param>
    /// <param name="table">name of the table</param>
    /// <returns></returns>
    public long insert(string[] fields, string[] values, string table) 
    {
      try
      {
        // Field names and the table name go into the SQL text as they are; only the values are
        // parameters. Example: fields {nom, created} give "INSERT INTO t (nom,created) VALUES
        // (:nom,:created)".
        string sql = "INSERT INTO " + table + " (" + string.Join(',', fields) + ") VALUES (";
        for (int i = 0; i < fields.Length; i++)
        {
          sql += ":" + fields[i] + ",";
        }
        // Drops the comma left after the last placeholder.
        sql = sql.Trim(',');
        sql += ")";
        SqliteCommand cmd = new SqliteCommand(sql, con);

        for (int i = 0; i < fields.Length; i++)
        {
          // Relies on values lining up index for index with fields.
          cmd.Parameters.AddWithValue(fields[i], values[i]);
        }

        // Exactly one row must be written; then last_insert_rowid on the same connection gives the
        // new row's id.
        if (cmd.ExecuteNonQuery() == 1)
        {          
          cmd = new SqliteCommand("select last_insert_rowid()", con);
          return (long)cmd.ExecuteScalar();
        }
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 89 DbLocal.cs", string.Join(',', fields) + string.Join(',', values));
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 94 DbLocal.cs", e.Message + e.StackTrace);
      }
      // -1 marks failure, and callers such as createResponsableIfNotInLocalDb test for it.
      return -1;
    }

    /// <summary>
    /// execute a sql query
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public long execute(string sql)
    {
      try
      {        
        new SqliteCommand(sql, con).ExecuteNonQuery();
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 212 DbLocal.cs", e.Message + e.StackTrace);
      }
      return -1;
    }

    /// <summary>
    /// Soft delete: the medicament, its processes and their steps get disabled = true, and no row
    /// is removed.
    /// </summary>
    public long disableMedicament(string id)
    {
      try
      {
        // Steps are reached through their process, which is found by its medicament id.
        SqliteCommand cmd = new SqliteCommand("UPDATE step SET disabled = :disabled WHERE process IN (SELECT id FROM process WHERE medicament= :id);", con);
        cmd.Parameters.AddWithValue("disabled", true);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();

        cmd = new SqliteCommand("UPDATE process SET disabled = :disabled WHERE medicament = :id;", con);
        cmd.Parameters.AddWithValue("disabled", true);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();

        cmd = new SqliteCommand("UPDATE medicament SET disabled = :disabled WHERE id = :id;", con);
        cmd.Parameters.AddWithValue("disabled", true);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();
        return 1;
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 94 DbLocal.cs", e.Message + e.StackTrace);
      }
      return -1;
    }

    /// <summary>
    /// Always targets the user table; fields become "name= :name" pairs, so fields {hash} give
    /// "UPDATE user SET hash= :hash WHERE id LIKE :id;". Returns the number of rows changed.
    /// </summary>
    public long update(string[] fields, string[] values, string id)
    {
      try
      {
        string sql = "UPDATE user SET ";
        for (int i = 0; i < fields.Length; i++)
        {
          sql += fields[i] + "= :" + fields[i] + ",";
        }
        sql = sql.Trim(',');
        sql += " WHERE id LIKE :id;";
        SqliteCommand cmd = new SqliteCommand(sql, con);
        for (int i = 0; i < fields.Length; i++)
        {
          cmd.Parameters.AddWithValue(fields[i], values[i]);
        }
        cmd.Parameters.AddWithValue("id", id);
        return cmd.ExecuteNonQuery();
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 94 DbLocal.cs", e.Message + e.StackTrace);
      }
      return -1;
    }

    /// <summary>
    /// check that the email is unique
    /// </summary>
    /// <param name="email"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool isUnique(string email, string id)
    {
      // An empty email never clashes, so users may be saved without one.
      if(email.Equals(""))
      {
        return true;
      }
      SqliteCommand cmd;
      // A null id means a new user; otherwise that user's own row is left out so it can keep its
      // email.
      if (id == null)
      {
        cmd = new SqliteCommand("SELECT id FROM user WHERE email = @Email", con);        
      }
      else
      {
        cmd = new SqliteCommand("SELECT id FROM user WHERE email = @Email AND id != @Id", con);        
        cmd.Parameters.AddWithValue("Id", id);
      }
      cmd.Parameters.AddWithValue("Email", email);            
      SqliteDataReader reader = cmd.ExecuteReader();
      if (reader.Read())
      {
        reader.Close();
        return false;
      }
      reader.Close();
      return true;
    }

    public bool isCardUnique(string hash)
    {
      // An empty card hash is reported as not unique.
      if (hash.Equals(""))
      {
        return false;
      }
      SqliteCommand cmd = new SqliteCommand("SELECT id FROM user WHERE card = @Card", con);
      cmd.Parameters.AddWithValue("Card", hash);
      SqliteDataReader reader = cmd.ExecuteReader();
      if (reader.Read())
      {
        reader.Close();
        return false;
      }
      reader.Close();
      return true;
    }

    /// <summary>
    /// Calculate Hashtext
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public static string calculateHash(string userId, string password)
    {
      // Shared by password check and account creation; both must salt with the same id string for
      // hashes to match.
      return Tools.CreateMD5(Tools.salt + userId + password);
    }

    /// <summary>
    /// parse www CommonDB and update local BD
    /// </summary>
    public bool synchroniserDb(string commonFolder)
    {
      // updateRunning.txt in the shared folder acts as a lock between instances.
      if (File.Exists(commonFolder + "\\updateRunning.txt"))
      {        
        // A lock created over an hour ago is taken as stale and removed, so a run that stopped on
        // an exception and left the file blocks others for an hour at most.
        if(File.GetCreationTime(commonFolder + "\\updateRunning.txt") < DateTime.Now.AddHours(-1))
        {
          //delete file older than one hourr
          File.Delete(commonFolder + "\\updateRunning.txt");
        }
        else
        {
          //a synchronisation began less than one hour ago is still running
          return false;
        }
      }
      File.Create(commonFolder + "\\updateRunning.txt").Close();

      List<Medicament> communs = Medicament.getMedicamentsCommuns(true);
      Medicament local = null;

      foreach (Medicament commun in communs)
      {
        local = commonMedicamentExistsInLocal(commun.Id);
        if (local != null)
        {
          // A local copy is refreshed only if the common one is newer or marked deleted; equal
          // timestamps leave it alone.
          if (local.lastUpdate < commun.lastUpdate || commun.deleted)
          {
            //if deleted then disable it else update it
            if (commun.deleted)
            {
              // Deletion is soft here; the rows stay but are hidden by the disabled filters in
              // later reads.
              disableMedicament(local.Id);
            }
            else
            {
              //update med
              updateMedicamentLocal(local, commun, commonFolder);
            }
          }
        }
        //if not present locally then create it
        if (local == null && !commun.deleted)
        {
          //create med
          creerMedicamentLocal(commun, commonFolder);
        }
      }
      // Only when the running version string equals this value are rows of server-deleted
      // medicaments removed for good.
      if(Tools.version == "1.16")
      {
        //remove all med marked as deleted by server
        List<Medicament> deleted = Medicament.getDeletedCommuns();
        foreach (Medicament dmed in deleted)
        {
          deleteWhereCommonIdIs(dmed.Id);
        }
      }
      // Removed only on the normal path; an exception above leaves the lock until the one-hour
      // timeout.
      File.Delete(commonFolder + "\\updateRunning.txt");
      return true;
    }

    /// <summary>
    /// Check if a common medic is also local - don't return deleted
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private Medicament commonMedicamentExistsInLocal(string id)
    {
      //requested fields
      SqliteCommand cmd = new SqliteCommand("SELECT id, nom, age_min, image, category, last_update, source_id, disabled FROM medicament WHERE source_id = @Source AND disabled IS NOT TRUE;", con);
      cmd.Parameters.AddWithValue("Source", id);
      SqliteDataReader reader = cmd.ExecuteReader();

      //local var
      byte[] image = null;
      if (reader.Read())
      {
        image = null;
        // The image column may be NULL, and a NULL cannot be cast to byte[].
        if (reader["image"] != DBNull.Value)
        {
          image = (byte[])reader["image"];
        }
        
        Medicament m = new Medicament(reader["id"].ToString(), reader["nom"].ToString(), reader["age_min"].ToString(), image, reader["category"].ToString(),
          DateTime.Parse(reader["last_update"].ToString()), reader["source_id"].ToString(), Tools.sqliteBool(reader["disabled"].ToString()));
        reader.Close();
        return m;
      }
      reader.Close();
      return null;
    }

    /// <summary>
    /// Update a medicament from CommonDB to local
    /// </summary>
    private bool updateMedicamentLocal(Medicament local, Medicament m, string commonFolder)
    {
      // Replacing means disabling the old rows and inserting fresh ones, so the medicament gets a
      // new local id and the old rows stay disabled.
      disableMedicament(local.Id);
      creerMedicamentLocal(m, commonFolder);
      return true;
    }

    /// <summary>
    /// Create a medicament from commonDB in local
    /// </summary>
    /// <param name="m">medicament to save locally</param>
    private long creerMedicamentLocal(Medicament m, string commonFolder)
    {
      // source_id keeps the common id, which later syncs use to find this copy; dates are stored
      // as "yyyy-MM-dd HH:mm:ss" text.
      long id = insert(new string[] { "nom", "created", "disabled", "age_min", "last_update", "category", "source_id" },
        new string[] { m.Nom, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "0", m.age_min.ToString(), ((DateTime)m.lastUpdate).ToString("yyyy-MM-dd HH:mm:ss"), m.category, m.Id }, "medicament");

      long pid;
      //process
      foreach (Process p in m.processes)
      {
        // Each process points to the new medicament's local id; if the insert failed that id is
        // -1.
        pid = insert(new string[] { "medicament", "position", "disabled", "color", "name", "is_additionnal_informations" },
        new string[] { id.ToString(), p.position.ToString(), "0", p.color, p.name, Tools.toSqliteBool(p.is_additionnal_informations.ToString()) }, "process");
        foreach (Step s in p.steps)
        {
          // Steps point to the process row just inserted; booleans go through Tools.toSqliteBool.
          insert(new string[] { "process", "question", "action", "position", "disabled", "female", "male" },
        new string[] { pid.ToString(), s.question, s.action, s.position, "0", Tools.toSqliteBool(s.only_female.ToString()), Tools.toSqliteBool(s.only_male.ToString()) }, "step");
          
        }
      }

      // Images live in the shared folder under the medicament's local id.
      if (!Directory.Exists(commonFolder + "\\Images"))
      {
        Directory.CreateDirectory(commonFolder + "\\Images");
      }
      if (m.image != null)
      {
        Image img = Image.FromStream(new MemoryStream(m.image));
        // An earlier file with this id is deleted before saving.
        if (File.Exists(commonFolder + "\\Images\\" + id.ToString() + ".png"))
        {
          File.Delete(commonFolder + "\\Images\\" + id.ToString() + ".png");
        }
        img.Save((commonFolder + "\\Images\\" + id.ToString() + ".png").Replace('\\', Path.DirectorySeparatorChar));
        img.Dispose();
      }

      return id;
    }

    public List<Medicament> getMedicamentsFromCategory(string category)
    {
      List<Medicament> medicaments = new List<Medicament>();

      Db db = new Db();
      byte[] image = null;
      try
      {
        //medicamenet
        SqliteDataReader reader;
        // A blank category returns every enabled, named medicament; otherwise the category is
        // matched with LIKE after doubling single quotes.
        if (category.Trim().Equals(""))
        {
          reader = select("SELECT id, nom, age_min, image, category, last_update, disabled FROM medicament WHERE nom NOT LIKE '' AND disabled IS NOT true ORDER BY nom ASC");
        }
        else
        {
          reader = select("SELECT id, nom, age_min, image, category, last_update, disabled FROM medicament WHERE nom NOT LIKE '' AND disabled IS NOT true AND category LIKE '" + category.Replace("'", "''") + "' ORDER BY nom ASC");
        }

        while (reader.Read())
        {
          image = null;
          if (reader["image"] != DBNull.Value)
          {
            image = (byte[])reader["image"];
          }
          // One fixed category label is rewritten to another when read.
          medicaments.Add(new Medicament(reader["id"].ToString(), reader["nom"].ToString(), reader["age_min"].ToString(), image, reader["category"].ToString().Replace("Take Care", "netCare"),
            DateTime.Parse(reader["last_update"].ToString()), Tools.sqliteBool(reader["disabled"].ToString())));
        }
        reader.Close();

        //process and steps
        string pid = "";
        for (int i = 0; i < medicaments.Count; i++)
        {
          // LEFT JOIN keeps processes with no steps: their step columns are NULL, NULL IS NOT true
          // holds, and the row stays with an empty sid.
          reader = select("SELECT process.id as pid, process.color as pcolor, process.name as pname, process.position as pposition, process.is_additionnal_informations as is_additionnal_informations, step.id as sid, step.position as sposition, question, action, female, male FROM process LEFT JOIN step ON process.id=step.process" +
            " WHERE process.medicament=" + medicaments[i].Id + " AND process.disabled IS NOT true AND step.disabled IS NOT true ORDER BY process.position ASC, step.position ASC;");

          while (reader.Read())
          {
            // Rows come sorted by process then step position, so a new pid starts a new process.
            // Example: pids 5, 5, 7 give two processes, the first with two steps.
            if (pid != reader["pid"].ToString())
            { //found new process
              pid = reader["pid"].ToString();
              // The process is given the current process count as its index.
              medicaments[i].processes.Add(new Process(medicaments[i].processes.Count, reader["pid"].ToString()));
            }
            // Process fields are rewritten from every row of the same process; all these rows
            // carry the same values.
            int index = medicaments[i].processes.Count - 1;
            medicaments[i].processes[index].name = reader["pname"].ToString();
            medicaments[i].processes[index].color = reader["pcolor"].ToString();
            medicaments[i].processes[index].position = int.Parse(reader["pposition"].ToString());
            medicaments[i].processes[index].is_additionnal_informations = Tools.sqliteBool(reader["is_additionnal_informations"].ToString());
            // Empty sid is the stepless process from the LEFT JOIN; no step is added.
            if (!reader["sid"].ToString().Equals(""))
            { //found new step
              medicaments[i].processes[index].steps.Add(new Step(reader["sid"].ToString(), reader["question"].ToString(), reader["action"].ToString(), reader["sposition"].ToString(), Tools.sqliteBool(reader["female"].ToString()), Tools.sqliteBool(reader["male"].ToString())));
            }
          }
          reader.Close();
        }
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 113 Medicament.cs", e.Message + e.StackTrace);
      }
      finally
      {
        db.close();
      }
      return medicaments;
    }

    /// <summary>
    /// Check if an user has a card
    /// return true if yes
    /// </summary>
    public bool userHasCard()
    {
      // Any one row with a non-null card is enough.
      SqliteDataReader reader = select("SELECT id FROM user WHERE card IS NOT NULL;");
      while (reader.Read())
      {
        reader.Close();
        return true;
      }
      reader.Close();
      return false;
    }

    /// <summary>
    /// Delete a medicament based on it's common id
    /// </summary>
    /// <param name="id"></param>
    private void deleteWhereCommonIdIs(string id)
    {
      // Hard delete of every local copy tied to a common id, disabled or not.
      try
      {        
        // Steps are deleted first because they are found through process and medicament rows;
        // deleting those first would leave these steps orphaned.
        SqliteCommand cmd = new SqliteCommand("DELETE FROM step WHERE process IN (SELECT process.id FROM process JOIN medicament ON process.medicament = medicament.id WHERE source_id = :id);", con);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();
        
        cmd = new SqliteCommand("DELETE FROM process WHERE medicament IN (SELECT id FROM medicament WHERE source_id = :id);", con);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();
        
        cmd = new SqliteCommand("DELETE FROM medicament WHERE source_id = :id;", con);
        cmd.Parameters.AddWithValue("id", id);
        cmd.ExecuteNonQuery();
      }
      catch (Exception e)
      {
        Tools.sendEmail("support zensaZa", "info@vendor.example", "Erreur ligne 94 DbLocal.cs", e.Message + e.StackTrace);
      }
    }

    /// <summary>
    /// check the validateur password
    /// </summary>
    /// <param name="email"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public bool checkValidateur(string email, string password, out User validateur)
    {
      // Email is normalized once, so the stored email must be lowercase to match.
      email = email.Trim().ToLower();
      SqliteDataReader reader = null;
      try
      {        
        String sql = "SELECT id, hash, email, name, firstname FROM user WHERE email = @Email AND actif IS TRUE AND validateur IS TRUE;";
        if (con.State == System.Data.ConnectionState.Closed)
        {
          con.Open();
        }

        // With an email, the password is first tried against that validateur's hash.
        if (!email.Trim().Equals(""))
        {
          SqliteCommand cmd = new SqliteCommand(sql, con);
          cmd.Parameters.AddWithValue("Email", email);
          reader = cmd.ExecuteReader();

          while (reader.Read())
          {
            if (email.ToLower().Equals(reader["email"].ToString()) && checkPassword(reader["hash"].ToString(), password, reader["id"].ToString()))
            {
              //password is ok so now we can read the rest of the data                              
              validateur = new User();
              validateur.name = reader["name"].ToString();
              validateur.firstname = reader["firstname"].ToString();
              validateur.id = reader["id"].ToString();
              reader.Close();
              return true;
            }
          }
          reader.Close();
        }

        // Fallback: the secret is tried as a card PIN against every active validateur. Example:
        // with an empty email, any validateur whose card hash matches is accepted.
        sql = "SELECT id, card, email, email, name, firstname FROM user WHERE actif IS TRUE AND validateur IS TRUE;";
        reader = new SqliteCommand(sql, con).ExecuteReader();

        while (reader.Read())
        {
          if (Tools.CreateMD5(Tools.salt + reader["id"].ToString() + password).Equals(reader["card"]))
          {
            // When an email was given, the card holder must also have that email.
            if (email.Equals("") || reader["email"].Equals(email))
            {              
              validateur = new User();
              validateur.name = reader["name"].ToString();
              validateur.firstname = reader["firstname"].ToString();
              validateur.id = reader["id"].ToString();
              reader.Close();
              return true;
            }
          }
        }
        reader.Close();
      }
      catch (Exception e)
      {
        Tools.sendEmail("developer@vendor.example", "developer@vendor.example", "Erreur check validateur", e.Message + " " + e.StackTrace);
      }
      finally
      {
        // Closes a reader left open when an exception skipped the normal close.
        reader?.Close();
      }

      validateur = null;
      return false;
    }

    /// <summary>
    /// When the app start in a network, it checks if the user exists locally and creates it if not
    /// </summary>
    /// <param name="myself"></param>
    /// <param name="psw"></param>
    public void createResponsableIfNotInLocalDb(User myself, string psw)
    {
      string sql = "SELECT * FROM user WHERE email = @Email;";      
      if (con.State == System.Data.ConnectionState.Closed)
      {
        con.Open();
      }
      SqliteDataReader reader = null;

      // No email means no local copy is created.
      if (!myself.email.Trim().Equals(""))
      {
        SqliteCommand cmd = new SqliteCommand(sql, con);
        cmd.Parameters.AddWithValue("Email", myself.email);
        reader = cmd.ExecuteReader();

        // No local row has this email, so the user is added as an active responsable who is not a
        // validateur.
        if (!reader.Read())
        {
          long id = insert(new string[] { "name", "firstname", "email", "actif", "validateur", "responsable" },
            new string[] { myself.name, myself.firstname, myself.email.ToLower(), "1", "0", "1" }, "user");
          if (id != -1)
          {
            // The hash is salted with the row id, which exists only after the insert, so it is set
            // by a second statement.
            update(new string[] { "hash" }, new string[] { calculateHash(id.ToString(), psw) }, id.ToString());
          }
        }
        reader.Close();
      }
    }

    /// <summary>
    /// Remove old field and add new fields if needed
    /// </summary>
    public void updateLocalSchemaIfNeeded()
    {
      try
      {        
        // The user table's CREATE statement is read as text; the columns are found by substring
        // search.
        SqliteDataReader reader = new SqliteCommand("SELECT sql FROM sqlite_master WHERE tbl_name = 'user' AND type = 'table';", con).ExecuteReader();
        string schema = "";
        if (reader.Read())
        {
          schema = reader["sql"].ToString();
        }
        reader.Close();

        if (!schema.Contains("responsable"))
        {
          // ALTER TABLE also rewrites the stored CREATE text, so the next run sees the column and
          // skips this step.
          execute("ALTER TABLE user ADD responsable INTEGER DEFAULT 0;");
        }        
        if (!schema.Contains("passwordMustChange"))
        {
          execute("ALTER TABLE user ADD passwordMustChange INTEGER DEFAULT 0;");
        }

        bool femaleFound = false;
        bool maleFound = false;
        reader = select("PRAGMA table_info(step);");
        if (reader != null)
        {
          while (reader.Read())
          {
            femaleFound = femaleFound || reader["name"].ToString().Equals("female");
            maleFound = maleFound || reader["name"].ToString().Equals("male");
          }
          reader.Close();
        }

        if (!femaleFound)
        {
          execute("ALTER TABLE step ADD female INTEGER DEFAULT 0;");
        }
        if (!maleFound)
        {
          execute("ALTER TABLE step ADD male INTEGER DEFAULT 0;");
        }
      }
      catch (Exception e)
      {
        Tools.sendEmail("Exception zensaZa", "info@vendor.example", "Erreur ligne 691 DBLocal.cs", e.Message + e.StackTrace);
      }
    }

  }
}
