/*
 * Stores options, fluid parameter sets and designs in an SQLite database reached through
 * DemoSQLiteOpenHelper. Every public operation calls open() to fetch mDb, runs its queries or
 * writes, and calls close() in a finally block. Callers therefore never open or close anything
 * themselves, and no connection is held between calls. Any exception is logged through Urho's Log
 * and then rethrown. The integer and float option accessors are thin layers over the string form.
 * A design spans two tables linked by the design id: its element rows are inserted, replaced and
 * deleted together with the design row.
 */
using System;
using System.Collections.Generic;
using Urho;
using Urho.IO;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;


namespace MetalStreamDemo.Droid.Data
{
    public class DataManagerDroid : MetalStreamDemo.Data.DataManager
    {
        /// <summary>
        /// Usable only between open() and close(). Every public method reassigns it through open()
        /// before touching it.
        /// </summary>
        SQLiteDatabase mDb;
        /// <summary>
        /// Created once per manager. Closing goes through this helper rather than through mDb.
        /// </summary>
        DemoSQLiteOpenHelper mDbHelper;
        /// <summary>
        /// The constructor does not open the database. Opening is deferred to each operation.
        /// </summary>
        public DataManagerDroid (Context context) : base ()
        {
            mDbHelper = new DemoSQLiteOpenHelper (context);
        }

        // Open SQLite database
        public void open ()
        {
            // Fetched again on every call, so each operation works on whatever connection the
            // helper hands out at that moment.
            mDb = mDbHelper.WritableDatabase;
        }

        // Close SQLite database
        public void close ()
        {
            // Every operation's finally block reaches this point, so the helper is closed after
            // each call, whether it succeeded or threw.
            if (mDbHelper != null)
                mDbHelper.Close ();
        }

        // Gets option value as string by the name. If option not stored returns null.
        // Throws exception in case of SQLite error.
        public override String getOptionAsString (String optName)
        {
            // Starts as null so the finally block's null-conditional Close skips the cursor if
            // Query threw before assigning it.
            ICursor cursor = null;
            // Open database
            open ();
            try {
                // The name is bound as a ? parameter, not concatenated into the SQL. A null
                // optName is bound as an empty string.
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_OPTIONS,
                               new String[] { DemoSQLiteOpenHelper.COLUMN_OPT_ID, DemoSQLiteOpenHelper.COLUMN_OPT_NAME, DemoSQLiteOpenHelper.COLUMN_OPT_VALUE },
                               " " + DemoSQLiteOpenHelper.COLUMN_OPT_NAME + " = ? ",
                               new String[] { optName ?? "" }, null, null, null);
                // No row has this name: null is returned, and the finally block still closes the
                // cursor and the database.
                if (cursor.Count == 0)
                    return null;
                // If several rows share the name, only the first one is read.
                cursor.MoveToFirst ();
                // Index 2 is COLUMN_OPT_VALUE in the projection above. Reordering that array means
                // changing this index.
                return cursor.GetString (2);
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                // The bare throw keeps the original exception and stack. Cleanup in finally runs
                // before it propagates.
                throw;
            } finally {
                cursor?.Close ();
                close ();
            }
        }

        // Gets option value as integer by the name. If option not stored returns null.
        // Throws exception in case of SQLite error.
        public override int? getOptionAsInt (String optName)
        {
            String strVal = getOptionAsString (optName);
            if (strVal == null)
                return null;
            try {
                // A stored value that does not parse as an integer gives null, the same as a
                // missing option. For example "abc", "3.5" or the overflowing "3000000000" all
                // return null.
                return Int32.Parse (strVal);
            }
            catch { }

            return null;
        }

        // Gets option value as float by the name. If option not stored returns null.
        // Throws exception in case of SQLite error.
        public override Single? getOptionAsFloat (String optName)
        {
            String strVal = getOptionAsString (optName);
            if (strVal == null)
                return null;
            try {
                // Parsing uses the current culture, as does the float setOption. A value saved
                // under one decimal separator may fail to parse, or parse differently, under
                // another culture. For example "1,5" read as en-US gives 15.
                return Single.Parse (strVal);
            }
            catch { }

            return null;
        }

        // Save option by the name
        // Throws exception in case of SQLite error.
        public override void setOption (String optName, String optVal)
        {
            // Open database
            open ();
            try {
                ContentValues args = new ContentValues ();
                args.Put (DemoSQLiteOpenHelper.COLUMN_OPT_VALUE, optVal);
                // Update-then-insert: Update returns the number of rows changed. If no row has
                // this name it returns 0, and a new row is inserted. If several rows share the
                // name, all of them get the new value.
                if (mDb.Update (DemoSQLiteOpenHelper.TABLE_OPTIONS, args, " " + DemoSQLiteOpenHelper.COLUMN_OPT_NAME + " = ? ", new String[] { optName ?? "" }) == 0) {
                    // The name is added only on the insert path. The update path matches by name
                    // and changes only the value column.
                    args.Put (DemoSQLiteOpenHelper.COLUMN_OPT_NAME, optName);
                    mDb.Insert (DemoSQLiteOpenHelper.TABLE_OPTIONS, null, args);
                }
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Save option by the name
        // Throws exception in case of SQLite error.
        public override void setOption (String optName, int val)
        {
            // Stored as the decimal string of the integer, which is what getOptionAsInt parses
            // back.
            setOption (optName, val.ToString ());
        }

        // Save option by the name
        // Throws exception in case of SQLite error.
        public override void setOption (String optName, Single val)
        {
            // ToString uses the current culture, matching the Single.Parse in getOptionAsFloat.
            setOption (optName, val.ToString ());
        }

        // Return all fluid parameters saved in the database.
        // Throws exception in case of SQLite error.
        public override IEnumerable<MetalStreamDemo.Data.Pair<int, string>> getAllFluidParams ()
        {
            // The whole list is filled before returning so the cursor and database can be closed.
            // An empty table gives an empty list, not null.
            List<MetalStreamDemo.Data.Pair<int, string>> res = new List<MetalStreamDemo.Data.Pair<int, string>> ();
            ICursor cursor = null;
            // Open database
            open ();
            try {
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS,
                               new String[] { DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ID, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_NAME },
                               null, null, null, null, null);
                // On an empty result MoveToFirst leaves IsAfterLast true, so the loop body never
                // runs.
                cursor.MoveToFirst ();
                while (!cursor.IsAfterLast) {
                    // Index 0 is the id column and 1 the name column, per the projection above.
                    res.Add (new MetalStreamDemo.Data.Pair<int, string> { first = cursor.GetInt (0), second = cursor.GetString (1) });
                    cursor.MoveToNext ();
                }
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                cursor?.Close ();
                close ();
            }
            return res;
        }

        // Return saved fluid parameters by ID. Returns null if not found.
        // Throws exception in case of SQLite error.
        public override MetalStreamDemo.Data.FluidParams getSavedFluidParams (int id)
        {
            // Created up front but returned only if a matching row exists.
            FluidParams res = new FluidParams ();
            ICursor cursor = null;
            // Open database
            open ();
            try {
                // The integer id is formatted straight into the where clause, so no selection
                // arguments are passed. The ten projected columns are read below by index 0 to 9,
                // so their order must match.
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS,
                               new String[] { DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ID, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_NAME,
                    DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ON, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ID,
                    DemoSQLiteOpenHelper.COLUMN_FLD_PAR_TRANSPARENCY, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_FRESNEL_POWER, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_REFRACTION_POWER,
                    DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLOR_INTENSITY, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ALGORITHM, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_BUILD_IN },
                               DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ID + " = " + id.ToString (),
                               null, null, null, null);
                cursor.MoveToFirst ();
                // No row with this id gives null. The finally block still closes the cursor.
                if (cursor.IsAfterLast)
                    return null;
                res.fldPar_Id = cursor.GetInt (0);
                res.fldPar_Name = cursor.GetString (1);
                // Flags come back as integers. Any nonzero value reads as true, so 1 and 5 both
                // give true.
                res.fldPar_ColoredPatternsOn = cursor.GetInt (2) == 0 ? false : true;
                res.fldPar_ColoredPatternId = cursor.GetInt (3);
                res.fldPar_Transparency = cursor.GetFloat (4);
                res.fldPar_FresnelPower = cursor.GetFloat (5);
                res.fldPar_RefractionPower = cursor.GetFloat (6);
                res.fldPar_ColorIntensity = cursor.GetFloat (7);
                res.fldPar_Algorithm = cursor.GetInt (8);
                // Same rule as the colored-patterns flag: zero means false and anything else means
                // true.
                res.fldPar_BuiltIn = cursor.GetInt (9) == 0 ? false : true;
            }
            catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            }
            finally {
                cursor?.Close ();
                close ();
            }
            return res;
        }

        // Add given fluid params to the database.
        // Throws exception in case of SQLite error.
        public override int addFluidParams (MetalStreamDemo.Data.FluidParams fp)
        {
            // Open database
            open ();
            try {
                ContentValues args = new ContentValues ();
                // fldPar_Id is not written. The id reported to the caller is the row id that
                // Insert returns.
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_NAME, fp.fldPar_Name);
                // The bool is put as-is. getSavedFluidParams reads this column back with GetInt
                // and treats any nonzero value as true.
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ON, fp.fldPar_ColoredPatternsOn);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ID, fp.fldPar_ColoredPatternId);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_TRANSPARENCY, fp.fldPar_Transparency);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_FRESNEL_POWER, fp.fldPar_FresnelPower);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_REFRACTION_POWER, fp.fldPar_RefractionPower);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLOR_INTENSITY, fp.fldPar_ColorIntensity);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ALGORITHM, fp.fldPar_Algorithm);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_BUILD_IN, fp.fldPar_BuiltIn);
                // SQLiteDatabase.Insert returns the new row id as a long, or -1 if the insert
                // failed. It is narrowed to int here.
                return (int)mDb.Insert (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS, null, args);
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Update given fluid params in the database. Return true if any record updated.
        // Throws exception in case of SQLite error.
        public override Boolean updateFluidParams (MetalStreamDemo.Data.FluidParams fp)
        {
            // Open database
            open ();
            try {
                ContentValues args = new ContentValues ();
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_NAME, fp.fldPar_Name);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ON, fp.fldPar_ColoredPatternsOn);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLORED_PATTERNS_ID, fp.fldPar_ColoredPatternId);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_TRANSPARENCY, fp.fldPar_Transparency);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_FRESNEL_POWER, fp.fldPar_FresnelPower);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_REFRACTION_POWER, fp.fldPar_RefractionPower);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_COLOR_INTENSITY, fp.fldPar_ColorIntensity);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ALGORITHM, fp.fldPar_Algorithm);
                args.Put (DemoSQLiteOpenHelper.COLUMN_FLD_PAR_BUILD_IN, fp.fldPar_BuiltIn);
                // Rows are matched only by fldPar_Id. If no row has that id, nothing changes and
                // false is returned.
                if (mDb.Update (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS, args, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ID + " = " + fp.fldPar_Id.ToString (), null) == 0)
                    return false;
                return true;
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Delete fluid parameters from database by given ID. Return true if record was deleted.
        // Throws exception in case of SQLite error.
        public override Boolean deleteFluidParams (int id)
        {
            // Open database
            open ();
            try {
                // True only when exactly one row was removed. Zero rows, or more than one, give
                // false.
                return mDb.Delete (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS, DemoSQLiteOpenHelper.COLUMN_FLD_PAR_ID + " = " + id.ToString (), null) == 1;
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Delete all fluid parameters from database.
        // Throws exception in case of SQLite error.
        public override void deleteAllFluidParams ()
        {
            // Open database
            open ();
            try {
                // A null where clause deletes every row in the table.
                mDb.Delete (DemoSQLiteOpenHelper.TABLE_FLUID_PARAMS, null, null);
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Return names of designs.
        // Return IEnumerable.
        // Throws exception in case of SQLite error.
        public override IEnumerable<MetalStreamDemo.Data.Pair<int, string>> getAllDesigns ()
        {
            List<MetalStreamDemo.Data.Pair<int, string>> res = new List<MetalStreamDemo.Data.Pair<int, string>> ();
            ICursor cursor = null;
            // Open database
            open ();
            try {
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_DESIGNS,
                               new String[] { DemoSQLiteOpenHelper.COLUMN_DES_ID, DemoSQLiteOpenHelper.COLUMN_DES_NAME },
                               null, null, null, null, null);
                cursor.MoveToFirst ();
                while (!cursor.IsAfterLast) {
                    res.Add (new MetalStreamDemo.Data.Pair<int, string> { first = cursor.GetInt (0), second = cursor.GetString (1) });
                    cursor.MoveToNext ();
                }
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                cursor?.Close ();
                close ();
            }
            return res;
        }

        // Return saved design by ID. Returns null if not found.
        // Throws exception in case of SQLite error.
        public override MetalStreamDemo.Data.Design getSavedDesign (int id)
        {
            // Filled from two queries: the design row first, then its element rows.
            Design currentDesign = new Design ();
            ICursor cursor = null;
            // Open database
            open ();
            try {
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_DESIGNS,
                               new String[] { DemoSQLiteOpenHelper.COLUMN_DES_ID, DemoSQLiteOpenHelper.COLUMN_DES_NAME,
                    DemoSQLiteOpenHelper.COLUMN_DES_BUILT_IN },
                               DemoSQLiteOpenHelper.COLUMN_DES_ID + " = " + id.ToString (),
                               null, null, null, null);
                cursor.MoveToFirst ();
                if (cursor.IsAfterLast)
                    return null;
                currentDesign.des_Id = cursor.GetInt (0);
                currentDesign.des_Name = cursor.GetString (1);
                currentDesign.des_BuiltIn = cursor.GetInt (2) == 0 ? false : true;

                // The first cursor is closed before the variable is reused. The finally block then
                // only has to close the second cursor.
                cursor.Close ();
                // Elements are selected by the design id they store. Their twelve columns are read
                // below by index 0 to 11 in projection order.
                cursor = mDb.Query (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS,
                    new String[] { DemoSQLiteOpenHelper.COLUMN_DES_EL_ID, DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID, DemoSQLiteOpenHelper.COLUMN_DES_EL_TYPE,
                        DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_X, DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Y, DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Z,
                        DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_X, DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Y, DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Z,
                        DemoSQLiteOpenHelper.COLUMN_DES_EL_DIR, DemoSQLiteOpenHelper.COLUMN_DES_EL_MATERIAL_ID, DemoSQLiteOpenHelper.COLUMN_DES_EL_PARAM1},
                    DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID + " = " + id.ToString (),
                    null, null, null, null);
                cursor.MoveToFirst ();
                while (!cursor.IsAfterLast) {
                    DesignElement currentDesignEl = new DesignElement ();
                    currentDesignEl.desEl_Id = cursor.GetInt (0);
                    currentDesignEl.des_Id = cursor.GetInt (1);
                    currentDesignEl.desEl_Type = cursor.GetInt (2);
                    currentDesignEl.desEl_MinX = cursor.GetFloat (3);
                    currentDesignEl.desEl_MinY = cursor.GetFloat (4);
                    currentDesignEl.desEl_MinZ = cursor.GetFloat (5);
                    currentDesignEl.desEl_MaxX = cursor.GetFloat (6);
                    currentDesignEl.desEl_MaxY = cursor.GetFloat (7);
                    currentDesignEl.desEl_MaxZ = cursor.GetFloat (8);
                    // The direction is stored as an integer and narrowed to Byte. In the default
                    // unchecked context only the low 8 bits survive, so 257 becomes 1.
                    currentDesignEl.desEl_Dir = (Byte)cursor.GetInt (9);
                    currentDesignEl.desEl_MaterialId = cursor.GetInt (10);
                    currentDesignEl.desEl_Param1 = cursor.GetFloat (11);

                    currentDesign.mDesignElements.Add (currentDesignEl);

                    cursor.MoveToNext ();
                }
                // Returning inside try still runs the finally block, which closes the element
                // cursor and the database.
                return currentDesign;
            }
            catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            }
            finally {
                cursor?.Close ();
                close ();
            }
        }

        // Add given design to the database. Return created design ID.
        // Throws exception in case of SQLite error.
        public override int addDesign (MetalStreamDemo.Data.Design des)
        {
            // Open database
            open ();
            try {
                ContentValues args = new ContentValues ();
                args.Put (DemoSQLiteOpenHelper.COLUMN_DES_NAME, des.des_Name);
                args.Put (DemoSQLiteOpenHelper.COLUMN_DES_BUILT_IN, des.des_BuiltIn);

                // The design row is inserted first so that its row id can serve as the design id
                // for every element row.
                int res = (int)mDb.Insert (DemoSQLiteOpenHelper.TABLE_DESIGNS, null, args);

                // Each element becomes a new row. Its own desEl_Id and des_Id are not written; the
                // column takes the design id returned above.
                foreach (var cur in des.designElements) {
                    args = new ContentValues ();
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID, res);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_TYPE, cur.desEl_Type);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_X, cur.desEl_MinX);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Y, cur.desEl_MinY);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Z, cur.desEl_MinZ);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_X, cur.desEl_MaxX);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Y, cur.desEl_MaxY);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Z, cur.desEl_MaxZ);
                    // The Byte direction is widened to Int16 before being stored. getSavedDesign
                    // later reads it back with GetInt.
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_DIR, (Int16)cur.desEl_Dir);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MATERIAL_ID, cur.desEl_MaterialId);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_PARAM1, cur.desEl_Param1);
                    // The results of the element inserts are not checked. Only the design's id is
                    // returned.
                    mDb.Insert (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS, null, args);
                }

                return res;
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Update given design in the database. Return true if any record updated.
        // Delete all design elements and create new.
        // Throws exception in case of SQLite error.
        public override Boolean updateDesign (MetalStreamDemo.Data.Design des)
        {
            // Open database
            open ();
            try {
                ContentValues args = new ContentValues ();
                args.Put (DemoSQLiteOpenHelper.COLUMN_DES_NAME, des.des_Name);
                args.Put (DemoSQLiteOpenHelper.COLUMN_DES_BUILT_IN, des.des_BuiltIn);
                // Update design
                if (mDb.Update (DemoSQLiteOpenHelper.TABLE_DESIGNS, args, DemoSQLiteOpenHelper.COLUMN_DES_ID + " = " + des.des_Id.ToString (), null) == 0)
                    return false;

                // Update design elements
                mDb.Delete (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS, DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID + " = " + des.des_Id.ToString (), null);
                // All existing element rows for this design were deleted just before this loop,
                // and the current list is inserted fresh. Element row ids therefore change on
                // every update.
                foreach (var cur in des.designElements) {
                    args = new ContentValues ();
                    // The design's des_Id is written for each element, not the element's own
                    // des_Id.
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID, des.des_Id);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_TYPE, cur.desEl_Type);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_X, cur.desEl_MinX);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Y, cur.desEl_MinY);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MIN_Z, cur.desEl_MinZ);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_X, cur.desEl_MaxX);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Y, cur.desEl_MaxY);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MAX_Z, cur.desEl_MaxZ);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_DIR, (Int16)cur.desEl_Dir);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_MATERIAL_ID, cur.desEl_MaterialId);
                    args.Put (DemoSQLiteOpenHelper.COLUMN_DES_EL_PARAM1, cur.desEl_Param1);
                    mDb.Insert (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS, null, args);
                }


                return true;
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Delete design from database by given ID. Return true if record was deleted.
        // Also delete all design elements with given design ID.
        // Throws exception in case of SQLite error.
        public override Boolean deleteDesign (int id)
        {
            // Open database
            open ();
            // Elements are deleted before the design row, and regardless of whether a design with
            // this id exists. Element rows for a missing design id are removed too.
            try {
                // Delete design elements
                mDb.Delete (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS, DemoSQLiteOpenHelper.COLUMN_DES_EL_DES_ID + " = " + id.ToString (), null);
                // Delete design
                if (mDb.Delete (DemoSQLiteOpenHelper.TABLE_DESIGNS, DemoSQLiteOpenHelper.COLUMN_DES_ID + " = " + id.ToString (), null) == 0)
                    return false;

                // True when at least one design row was deleted. This differs from
                // deleteFluidParams, which requires exactly one.
                return true;
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }

        // Delete all designs from database.
        // Throws exception in case of SQLite error.
        public override void deleteAllDesigns ()
        {
            // Open database
            open ();
            try {
                // Elements are cleared before designs. Both deletes run unconditionally, with no
                // where clause.
                mDb.Delete (DemoSQLiteOpenHelper.TABLE_DESIGN_ELEMENTS, null, null);
                mDb.Delete (DemoSQLiteOpenHelper.TABLE_DESIGNS, null, null);
            } catch (System.Exception e) {
                Log.Write (LogLevel.Error, "SQLite database exception occured: " + e.Message);
                throw;
            } finally {
                close ();
            }
        }
    }
}
