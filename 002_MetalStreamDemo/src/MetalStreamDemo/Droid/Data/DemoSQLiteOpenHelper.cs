/*
 * Defines the app's local SQLite schema on Android and hands it to the platform's
 * SQLiteOpenHelper, which opens or creates the database file. The class holds the database name,
 * version, table and column names and CREATE statements as static strings, so other code can use
 * the same names when it builds queries. The framework calls OnCreate when the file has no schema
 * yet and OnUpgrade when the stored version is lower than DB_VERSION. Upgrading discards every
 * table and rebuilds them through OnCreate.
 */
using Android.Database.Sqlite;
using Android.Content;

namespace MetalStreamDemo.Droid.Data
{
    class DemoSQLiteOpenHelper : SQLiteOpenHelper
    {
        // Database parameters
        static string DB_NAME = "MetalStreamDemoData";
        /// <summary>
        /// Raising this number makes the framework run OnUpgrade on existing installs, which
        /// deletes all saved rows.
        /// </summary>
        static int DB_VERSION = 1;
	
        // Table "Options"
        public static string TABLE_OPTIONS = "Options";
        /// <summary>
        /// Options is a plain name/value store: both columns are TEXT, so callers convert values to
        /// and from strings themselves.
        /// </summary>
        public static string COLUMN_OPT_ID = "Opt_Id";
        public static string COLUMN_OPT_NAME = "Opt_Name";
        public static string COLUMN_OPT_VALUE = "Opt_Value";
        /// <summary>
        /// IF NOT EXISTS lets this statement run against a database that already has the table
        /// without raising an error.
        /// </summary>
        static string TABLE_OPTIONS_CREATE =
            "CREATE TABLE IF NOT EXISTS " + TABLE_OPTIONS + " (" +
            COLUMN_OPT_ID + " INTEGER PRIMARY KEY AUTOINCREMENT, " +
            COLUMN_OPT_NAME + " TEXT, " +
            COLUMN_OPT_VALUE + " TEXT " +
            " )";
	
        // Table "FluidParams"
        public static string TABLE_FLUID_PARAMS = "FluidParams";
        public static string COLUMN_FLD_PAR_ID = "FldPar_Id";
        public static string COLUMN_FLD_PAR_NAME = "FldPar_Name";
        /// <summary>
        /// SQLite has no separate boolean type, so this on/off flag is kept in an INTEGER column.
        /// </summary>
        public static string COLUMN_FLD_PAR_COLORED_PATTERNS_ON = "FldPar_ColoredPatternsOn";
        public static string COLUMN_FLD_PAR_COLORED_PATTERNS_ID = "FldPar_ColoredPatternsId";
        public static string COLUMN_FLD_PAR_TRANSPARENCY = "FldPar_Transparency";
        public static string COLUMN_FLD_PAR_FRESNEL_POWER = "FldPar_FresnelPower";
        public static string COLUMN_FLD_PAR_REFRACTION_POWER = "FldPar_RefractionPower";
        public static string COLUMN_FLD_PAR_COLOR_INTENSITY = "FldPar_ColorIntensity";
        public static string COLUMN_FLD_PAR_ALGORITHM = "FldPar_Algorithm";
        public static string COLUMN_FLD_PAR_BUILD_IN = "FldPar_BuildIn";
        static string TABLE_FLUID_PARAMS_CREATE =
            "CREATE TABLE IF NOT EXISTS " + TABLE_FLUID_PARAMS + " (" +
            COLUMN_FLD_PAR_ID + " INTEGER PRIMARY KEY AUTOINCREMENT, " +
            COLUMN_FLD_PAR_NAME + " TEXT, " +
            COLUMN_FLD_PAR_COLORED_PATTERNS_ON + " INTEGER, " +
            COLUMN_FLD_PAR_COLORED_PATTERNS_ID + " INTEGER, " +
            COLUMN_FLD_PAR_TRANSPARENCY + " REAL, " +
            COLUMN_FLD_PAR_FRESNEL_POWER + " REAL, " +
            COLUMN_FLD_PAR_REFRACTION_POWER + " REAL, " +
            COLUMN_FLD_PAR_COLOR_INTENSITY + " REAL, " +
            COLUMN_FLD_PAR_ALGORITHM + " INTEGER, " +
            COLUMN_FLD_PAR_BUILD_IN + " INTEGER " +
            " )";
	
        // Table "Designs"
        public static string TABLE_DESIGNS = "Designs";
        public static string COLUMN_DES_ID = "Des_Id";
        public static string COLUMN_DES_NAME = "Des_Name";
        public static string COLUMN_DES_BUILT_IN = "Des_BuiltIn";
        static string TABLE_DESIGNS_CREATE =
            "CREATE TABLE IF NOT EXISTS " + TABLE_DESIGNS + " (" +
            COLUMN_DES_ID + " INTEGER PRIMARY KEY AUTOINCREMENT, " +
            COLUMN_DES_NAME + " TEXT, " +
            COLUMN_DES_BUILT_IN + " INTEGER " +
            " )";
	
        // Table "DesignElements"
        public static string TABLE_DESIGN_ELEMENTS = "DesignElements";
        public static string COLUMN_DES_EL_ID = "DesEl_Id";
        /// <summary>
        /// This column has the same name as COLUMN_DES_ID in Designs, so a query joining the two
        /// tables must qualify it with the table name.
        /// </summary>
        public static string COLUMN_DES_EL_DES_ID = "Des_Id";
        public static string COLUMN_DES_EL_TYPE = "DesEl_Type";
        public static string COLUMN_DES_EL_MIN_X = "DesEl_MinX";
        public static string COLUMN_DES_EL_MIN_Y = "DesEl_MinY";
        public static string COLUMN_DES_EL_MIN_Z = "DesEl_MinZ";
        public static string COLUMN_DES_EL_MAX_X = "DesEl_MaxX";
        public static string COLUMN_DES_EL_MAX_Y = "DesEl_MaxY";
        public static string COLUMN_DES_EL_MAX_Z = "DesEl_MaxZ";
        public static string COLUMN_DES_EL_DIR = "DesEl_Dir";
        public static string COLUMN_DES_EL_MATERIAL_ID = "DesEl_MaterialId";
        public static string COLUMN_DES_EL_PARAM1 = "DesEl_Param1";
        /// <summary>
        /// Each element row points to its parent design through Des_Id. Corner coordinates are
        /// whole numbers, while Param1 is the only REAL column.
        /// </summary>
        static string TABLE_DESIGN_ELEMENTS_CREATE =
            "CREATE TABLE IF NOT EXISTS " + TABLE_DESIGN_ELEMENTS + " (" +
            COLUMN_DES_EL_ID + " INTEGER PRIMARY KEY AUTOINCREMENT, " +
            COLUMN_DES_EL_DES_ID + " INTEGER, " +
            COLUMN_DES_EL_TYPE + " INTEGER, " +
            COLUMN_DES_EL_MIN_X + " INTEGER, " +
            COLUMN_DES_EL_MIN_Y + " INTEGER, " +
            COLUMN_DES_EL_MIN_Z + " INTEGER, " +
            COLUMN_DES_EL_MAX_X + " INTEGER, " +
            COLUMN_DES_EL_MAX_Y + " INTEGER, " +
            COLUMN_DES_EL_MAX_Z + " INTEGER, " +
            COLUMN_DES_EL_DIR + " INTEGER, " +
            COLUMN_DES_EL_MATERIAL_ID + " INTEGER, " +
            COLUMN_DES_EL_PARAM1 + " REAL, " +
            "FOREIGN KEY(" + COLUMN_DES_EL_DES_ID +") REFERENCES " + TABLE_DESIGNS + "(" + COLUMN_DES_ID + ") " + 
            ")";
	
        /// <summary>
        /// The null argument is the cursor factory, so the framework's default cursors are used.
        /// DB_NAME becomes the file name.
        /// </summary>
        public DemoSQLiteOpenHelper(Context contex) : base(contex, DB_NAME, null, DB_VERSION)
        {
        }

        /// <summary>
        /// This runs inside the transaction the framework opens for a database that has no schema
        /// yet, so a failing statement leaves no partial schema behind. Designs is created before
        /// DesignElements, which references it.
        /// </summary>
        public override void OnCreate(SQLiteDatabase db)
        {
            db.ExecSQL(TABLE_OPTIONS_CREATE);
            db.ExecSQL(TABLE_FLUID_PARAMS_CREATE);
            db.ExecSQL(TABLE_DESIGNS_CREATE);
            db.ExecSQL(TABLE_DESIGN_ELEMENTS_CREATE);
        }

        /// <summary>
        /// oldVer and newVer are not read: every upgrade, whatever the versions, wipes the data and
        /// rebuilds the same schema.
        /// </summary>
        public override void OnUpgrade(SQLiteDatabase db, int oldVer, int newVer)
        {
            // When update - drop and create again
            db.ExecSQL("DROP TABLE IF EXISTS " + TABLE_OPTIONS);
            db.ExecSQL("DROP TABLE IF EXISTS " + TABLE_FLUID_PARAMS);
            db.ExecSQL("DROP TABLE IF EXISTS " + TABLE_DESIGNS);
            db.ExecSQL("DROP TABLE IF EXISTS " + TABLE_DESIGN_ELEMENTS);
            // Reusing OnCreate gives an upgraded database exactly the schema of a fresh install.
            OnCreate(db);
        }

    }
}
