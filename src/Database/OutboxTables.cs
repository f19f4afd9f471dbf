/*
 * Local outboxes for what the user sends: staff messages, host acceptances, host feedback and room
 * status answers, and the session, event and exhibitor surveys. Each class takes the connection
 * from App.GetConnection, creates its table in the constructor, and inserts rows carrying a sent
 * flag chosen by the caller. A sync reads the rows whose flag is 0, sends them, and then sets the
 * flag to 1 by the row's identifying fields. The GetCount methods count rows whatever their flag,
 * so they tell whether something was ever stored. None of these classes deletes rows.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using TelneTo.Models;
using TelneTo.Utility;

namespace TelneTo
{
    // Outboxes: what the user sent or answered is stored here with a flag that is 1 once the
    // server accepted it and 0 while it still has to be sent; the sync sends the 0 rows and then
    // marks them.

    /// <summary>
    /// Messages to the event staff (rows Sendmessage).
    /// </summary>
    public class Sendmessagedata
    {
        /// <summary>
        /// The connection every method of this class uses; it is set once in the constructor, and
        /// the same pattern repeats in each class below.
        /// </summary>
        private SQLiteConnection database;

        public Sendmessagedata()
        {
            database = App.GetConnection();
            // sqlite-net's CreateTable creates the table when it is missing and adds any missing
            // columns, so constructing the class is enough before any other call.
            database.CreateTable<Sendmessage>();
        }

        /// <summary>
        /// status is stored as given: pass 0 to queue the message for the sync. Nothing checks for
        /// an equal row, so two calls store and later send two messages.
        /// </summary>
        public void Insert_Item(string Userid, string session, string Event, string Title, string Description, int status, string emergency, string type, string location)
        {
            database.Insert(new Sendmessage { Userid = Userid, session = session, Event = Event, Title = Title, Description = Description, status = status, emergency = emergency, type = type, location = location });
        }

        /// <summary>
        /// Only queued rows count; 0 means the sync has nothing to send.
        /// </summary>
        public int GetCountNotSynched() => database.Table<Sendmessage>().Count(x => x.status == 0);

        public List<Sendmessage> getUnsendallmsg() => database.Table<Sendmessage>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// Rows are matched by their content rather than by a key, so every stored copy of an
        /// identical message is marked at once, and rows already at 1 are unaffected.
        /// </summary>
        public void updateitem(string Userid, string session, string Event, string Title, string Description)
        {
            // trim applies only to the stored title, so the caller must pass a trimmed Title: a
            // stored " Help " matches "Help", but passing " Help " matches nothing and the message
            // stays queued.
            database.Execute("update Sendmessage set status = 1 where Userid = ? and session = ? and Event = ? and trim(Title) = ? and Description = ?", Userid, session, Event, Title, Description);
        }
    }

    /// <summary>
    /// Staff acceptances ("I'm on it") of host notifications (rows Adminreplytohost).
    /// </summary>
    public class AdminreplytohostData
    {
        private SQLiteConnection database;

        public AdminreplytohostData()
        {
            database = App.GetConnection();
            database.CreateTable<Adminreplytohost>();
        }

        public void Insert_Item(string User, string EventID, string NotificationID, int status)
        {
            // No duplicate check: accepting the same notification twice stores two rows, and both
            // are marked by Update_Item.
            database.Insert(new Adminreplytohost { User = User, EventID = EventID, NotificationID = NotificationID, status = status });
        }

        /// <summary>
        /// Counts sent and unsent rows alike, so any result above 0 means the acceptance was
        /// recorded on this device.
        /// </summary>
        public int GetCount(string NotificationID) => database.Table<Adminreplytohost>().Count(x => x.NotificationID == NotificationID);

        public List<Adminreplytohost> getallhostmsgreply() => database.Table<Adminreplytohost>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// Marks every row of this notification, however many acceptances were stored for it.
        /// </summary>
        public void Update_Item(string NotificationID) => database.Execute("update Adminreplytohost set status = 1 where NotificationID = ?", NotificationID);
    }

    /// <summary>
    /// The host's session feedback survey (rows FeedBack).
    /// </summary>
    public class FeedBackFormData
    {
        private SQLiteConnection database;

        public FeedBackFormData()
        {
            database = App.GetConnection();
            database.CreateTable<FeedBack>();
        }

        public void Insert_Item(string Event_ID, string session_ID, string User_ID, int status, string Q1, string Q2, string Q3, string Q4, string Q5, string Q6)
        {
            // The six answers are stored as given, as text.
            database.Insert(new FeedBack { Event_ID = Event_ID, session_ID = session_ID, User_ID = User_ID, status = status, Q1 = Q1, Q2 = Q2, Q3 = Q3, Q4 = Q4, Q5 = Q5, Q6 = Q6 });
        }

        /// <summary>
        /// A result above 0 means this user already answered for this session, sent or not.
        /// </summary>
        public int GetCount(string Event_ID, string session_ID, string User_ID) => database.Table<FeedBack>().Count(x => x.Event_ID == Event_ID && x.session_ID == session_ID && x.User_ID == User_ID);

        public List<FeedBack> GetData() => database.Table<FeedBack>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// Marks all rows of that event, session and user together.
        /// </summary>
        public void Update_Item(string Event_ID, string session_ID, string User_ID) => database.Execute("update FeedBack set status = 1 where Event_ID = ? and session_ID = ? and User_ID = ?", Event_ID, session_ID, User_ID);
    }

    /// <summary>
    /// The host's "is the session full" answers (rows SessionIsSessionFullStatus, one per session).
    /// </summary>
    public class SessionStatusSessionFullData
    {
        private SQLiteConnection database;

        public SessionStatusSessionFullData()
        {
            database = App.GetConnection();
            database.CreateTable<SessionIsSessionFullStatus>();
        }

        public void Insert_Item(string IsFull, string Room, string session, string HostName, int IsSynched)
        {
            // This always adds a row, even when the session already has one; checking GetCount
            // first is what keeps a single row per session.
            database.Insert(new SessionIsSessionFullStatus { IsFull = IsFull, Room = Room, session = session, HostName = HostName, IsSynched = IsSynched });
        }

        /// <summary>
        /// Counts rows whatever IsSynched is, so it tells whether the host answered at all.
        /// </summary>
        public int GetCount(string session) => database.Table<SessionIsSessionFullStatus>().Count(x => x.session == session);

        /// <summary>
        /// Returns the answer of the first matching row; with no row, ExecuteScalar gives the
        /// default, null.
        /// </summary>
        public string Getanswer(string session) => database.ExecuteScalar<string>("select IsFull from SessionIsSessionFullStatus where session = ?", session);

        /// <summary>
        /// Stores an answer the server accepted.
        /// </summary>
        public void Update_Item_Data(string session, string IsFull) => database.Execute("update SessionIsSessionFullStatus set IsFull = ?, IsSynched = 1 where session = ?", IsFull, session);

        /// <summary>
        /// The answers still to send; the sync calls Update_Item for each once the server accepted
        /// it.
        /// </summary>
        public List<SessionIsSessionFullStatus> GetData() => database.Table<SessionIsSessionFullStatus>().Where(x => x.IsSynched == 0).ToList();

        public void Update_Item(string session) => database.Execute("update SessionIsSessionFullStatus set IsSynched = 1 where session = ?", session);
    }

    /// <summary>
    /// The host's room temperature answers (rows SessionTempratureStatus, one per session).
    /// </summary>
    public class SessionStatusTempratureData
    {
        private SQLiteConnection database;

        public SessionStatusTempratureData()
        {
            database = App.GetConnection();
            database.CreateTable<SessionTempratureStatus>();
        }

        public void Insert_Item(string Temprature, string Room, string session, string HostName, int IsSynched)
        {
            // As with the full answers, a second insert for the same session adds another row
            // rather than replacing the first.
            database.Insert(new SessionTempratureStatus { Temprature = Temprature, Room = Room, session = session, HostName = HostName, IsSynched = IsSynched });
        }

        public int GetCount(string session) => database.Table<SessionTempratureStatus>().Count(x => x.session == session);

        /// <summary>
        /// Null when the host has given no temperature for the session.
        /// </summary>
        public string Getanswer(string session) => database.ExecuteScalar<string>("select Temprature from SessionTempratureStatus where session = ?", session);

        /// <summary>
        /// Writes the new value and marks it sent in one statement, for an answer the server has
        /// already taken.
        /// </summary>
        public void Update_Item_Data(string session, string Temprature) => database.Execute("update SessionTempratureStatus set Temprature = ?, IsSynched = 1 where session = ?", Temprature, session);

        /// <summary>
        /// Answers with IsSynched 0, sent by the sync and then marked by Update_Item.
        /// </summary>
        public List<SessionTempratureStatus> GetData() => database.Table<SessionTempratureStatus>().Where(x => x.IsSynched == 0).ToList();

        public void Update_Item(string session) => database.Execute("update SessionTempratureStatus set IsSynched = 1 where session = ?", session);
    }

    /// <summary>
    /// The host's "have the presenters arrived" answers (rows SessionPresenterarrivedStatus).
    /// </summary>
    public class SessionStatusPresenterArrivedData
    {
        private SQLiteConnection database;

        public SessionStatusPresenterArrivedData()
        {
            database = App.GetConnection();
            database.CreateTable<SessionPresenterarrivedStatus>();
        }

        public void Insert_Item(string PresenterArrived, string Room, string session, string HostName, int IsSynched)
        {
            // Adds a row even when the session already has an answer; GetCount is the check that
            // avoids a second one.
            database.Insert(new SessionPresenterarrivedStatus { PresenterArrived = PresenterArrived, Room = Room, session = session, HostName = HostName, IsSynched = IsSynched });
        }

        public int GetCount(string session) => database.Table<SessionPresenterarrivedStatus>().Count(x => x.session == session);

        /// <summary>
        /// Null when no answer exists for the session.
        /// </summary>
        public string Getanswer(string session) => database.ExecuteScalar<string>("select PresenterArrived from SessionPresenterarrivedStatus where session = ?", session);

        /// <summary>
        /// Same pattern as the other status tables: the stored answer is replaced and flagged as
        /// sent together.
        /// </summary>
        public void Update_Item_Data(string session, string PresenterArrived) => database.Execute("update SessionPresenterarrivedStatus set PresenterArrived = ?, IsSynched = 1 where session = ?", PresenterArrived, session);

        public List<SessionPresenterarrivedStatus> GetData() => database.Table<SessionPresenterarrivedStatus>().Where(x => x.IsSynched == 0).ToList();

        public void Update_Item(string session) => database.Execute("update SessionPresenterarrivedStatus set IsSynched = 1 where session = ?", session);
    }

    /// <summary>
    /// The host's arrival in the room (rows SessionHostarrivedStatus; Datestamp is the Unix time
    /// of arrival).
    /// </summary>
    public class SessionStatusHostArrivedData
    {
        private SQLiteConnection database;

        public SessionStatusHostArrivedData()
        {
            database = App.GetConnection();
            database.CreateTable<SessionHostarrivedStatus>();
        }

        public void Insert_Item(string Datestamp, string Room, string session, string HostName, int IsSynched)
        {
            // Datestamp is stored as the text the caller passes; this class neither reads nor
            // converts it.
            database.Insert(new SessionHostarrivedStatus { Datestamp = Datestamp, Room = Room, session = session, HostName = HostName, IsSynched = IsSynched });
        }

        /// <summary>
        /// A result above 0 means the arrival was already recorded, sent or not.
        /// </summary>
        public int GetCount(string session) => database.Table<SessionHostarrivedStatus>().Count(x => x.session == session);

        /// <summary>
        /// Arrivals still to send; there is no method to read one back, only to list, count and
        /// mark them.
        /// </summary>
        public List<SessionHostarrivedStatus> GetData() => database.Table<SessionHostarrivedStatus>().Where(x => x.IsSynched == 0).ToList();

        public void Update_Item(string session) => database.Execute("update SessionHostarrivedStatus set IsSynched = 1 where session = ?", session);
    }

    /// <summary>
    /// Session surveys filled in by attendees (rows SessionSurvey).
    /// </summary>
    public class tbl_SessionSurvey
    {
        private SQLiteConnection database;

        public tbl_SessionSurvey()
        {
            database = App.GetConnection();
            database.CreateTable<SessionSurvey>();
        }

        public void InsertItem(string Event_ID, int session_ID, string User_ID, string date, int status, string Q1A, string Q1B, string Q1C, string Q1D, string Q2, string Q3, string Q4, string Q5)
        {
            // session_ID arrives as an int and is stored as its decimal text, so the string
            // comparisons in GetCountByUserAndEventAndsessionid and UpdateData must be given that
            // form: 42 is stored as "42", and "042" would match nothing. The date is kept here,
            // unlike in the event and exhibitor surveys.
            database.Insert(new SessionSurvey { Event_ID = Event_ID, session_ID = session_ID.ToString(), User_ID = User_ID, date = date, status = status, Q1A = Q1A, Q1B = Q1B, Q1C = Q1C, Q1D = Q1D, Q2 = Q2, Q3 = Q3, Q4 = Q4, Q5 = Q5 });
        }

        /// <summary>
        /// Arguments are event, user, session, an order that differs from UpdateData.
        /// </summary>
        public int GetCountByUserAndEventAndsessionid(string Event_ID, string User_ID, string session_ID) => database.Table<SessionSurvey>().Count(x => x.Event_ID == Event_ID && x.User_ID == User_ID && x.session_ID == session_ID);

        public List<SessionSurvey> GetDataForSynch() => database.Table<SessionSurvey>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// Arguments here are session, user, event; swapping them with the count method's order
        /// matches no row and leaves the survey queued.
        /// </summary>
        public void UpdateData(string session_ID, string User_ID, string Event_ID) => database.Execute("update SessionSurvey set status = 1 where session_ID = ? and User_ID = ? and Event_ID = ?", session_ID, User_ID, Event_ID);
    }

    /// <summary>
    /// The event survey (rows EventSurvey).
    /// </summary>
    public class tbl_EventSurvey
    {
        private SQLiteConnection database;

        public tbl_EventSurvey()
        {
            database = App.GetConnection();
            database.CreateTable<EventSurvey>();
        }

        /// <summary>
        /// Stores the user's answers; the date of the answers is not kept.
        /// </summary>
        public void InsertItem(string Event_ID, string User_ID, string date, int status, string Q1A, string Q1B, string Q1C, string Q1D, string Q1E, string Q1F, string Q1G, string Q1H, string Q1I, string Q1J, string Q2, string Q3A, string Q3B, string Q3C, string Q3D, string Q4, string Q5)
        {
            // Every field except date is copied into the row, so a repeated call for the same user
            // and event adds a second row.
            database.Insert(new EventSurvey { Event_ID = Event_ID, User_ID = User_ID, status = status, Q1A = Q1A, Q1B = Q1B, Q1C = Q1C, Q1D = Q1D, Q1E = Q1E, Q1F = Q1F, Q1G = Q1G, Q1H = Q1H, Q1I = Q1I, Q1J = Q1J, Q2 = Q2, Q3A = Q3A, Q3B = Q3B, Q3C = Q3C, Q3D = Q3D, Q4 = Q4, Q5 = Q5 });
        }

        /// <summary>
        /// Event comes first here but second in UpdateData.
        /// </summary>
        public int GetCountByUserAndEvent(string Event_ID, string User_ID) => database.Table<EventSurvey>().Count(x => x.Event_ID == Event_ID && x.User_ID == User_ID);

        /// <summary>
        /// Surveys with status 0; after sending, UpdateData marks all rows of that user and event.
        /// </summary>
        public List<EventSurvey> GetDataforSync() => database.Table<EventSurvey>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// User comes first, the reverse of GetCountByUserAndEvent; passing them the other way
        /// round updates nothing.
        /// </summary>
        public void UpdateData(string User_ID, string Event_ID) => database.Execute("update EventSurvey set status = 1 where User_ID = ? and Event_ID = ?", User_ID, Event_ID);
    }

    /// <summary>
    /// The exhibitor survey (rows ExhibitorSurvey_model).
    /// </summary>
    public class tbl_ExhibitorSurvey
    {
        private SQLiteConnection database;

        public tbl_ExhibitorSurvey()
        {
            database = App.GetConnection();
            database.CreateTable<ExhibitorSurvey_model>();
        }

        /// <summary>
        /// Stores the user's answers; the date of the answers is not kept.
        /// </summary>
        public void InsertItem(string Event_ID, string User_ID, string date, int status, string Q1A, string Q1B, string Q1C, string Q1D, string Q1E, string Q1F, string Q1G, string Q1H, string Q1I, string Q1J, string Q1K, string Q2A, string Q2B, string Q2C, string Q2D, string Q2E, string Q2F, string Q2G, string Q3A, string Q3B, string Q3C, string Q4A, string Q4B, string Q4C, string Q5)
        {
            // All twenty-seven answer fields are copied one to one; date is left out like in the
            // event survey.
            database.Insert(new ExhibitorSurvey_model { Event_ID = Event_ID, User_ID = User_ID, status = status, Q1A = Q1A, Q1B = Q1B, Q1C = Q1C, Q1D = Q1D, Q1E = Q1E, Q1F = Q1F, Q1G = Q1G, Q1H = Q1H, Q1I = Q1I, Q1J = Q1J, Q1K = Q1K, Q2A = Q2A, Q2B = Q2B, Q2C = Q2C, Q2D = Q2D, Q2E = Q2E, Q2F = Q2F, Q2G = Q2G, Q3A = Q3A, Q3B = Q3B, Q3C = Q3C, Q4A = Q4A, Q4B = Q4B, Q4C = Q4C, Q5 = Q5 });
        }

        /// <summary>
        /// Above 0 means the user already filled in the exhibitor survey for this event on this
        /// device.
        /// </summary>
        public int GetCountByUserAndEvent(string Event_ID, string User_ID) => database.Table<ExhibitorSurvey_model>().Count(x => x.Event_ID == Event_ID && x.User_ID == User_ID);

        public List<ExhibitorSurvey_model> GetDataforSync() => database.Table<ExhibitorSurvey_model>().Where(x => x.status == 0).ToList();

        /// <summary>
        /// Again user before event, the reverse of the count method, and every matching row is
        /// marked sent.
        /// </summary>
        public void UpdateData(string User_ID, string Event_ID) => database.Execute("update ExhibitorSurvey_model set status = 1 where User_ID = ? and Event_ID = ?", User_ID, Event_ID);
    }
}
