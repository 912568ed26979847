/*
 * Android-side data factory: it keeps the Context passed to its constructor and passes it to every
 * DataManagerDroid it creates. It also makes new FluidParams, Design and DesignElement objects.
 */
using Android.Content;


namespace MetalStreamDemo.Droid.Data
{
    public class DataFactoryDroid : MetalStreamDemo.Data.DataFactory
    {
        /// <summary>
        /// Held only so createDataManager can give each new manager the same Context.
        /// </summary>
        private Context mContext;

        public DataFactoryDroid (Context context)
        {
            mContext = context;
        }

        public override MetalStreamDemo.Data.DataManager createDataManager ()
        {
            return new DataManagerDroid (mContext);
        }

        public override MetalStreamDemo.Data.FluidParams createFluidParams ()
        {
            return new FluidParams ();
        }

        public override MetalStreamDemo.Data.Design createDesign ()
        {
            return new Design ();
        }

        public override MetalStreamDemo.Data.DesignElement createDesignElement ()
        {
            return new DesignElement ();
        }
    }
}
