using Urho;

using MetalStreamDemo.Data;

namespace MetalStreamDemo {
    /// <summary>
    /// Applies the data store's fluid kinds and layouts: a fluid kind sets the look of the fluid material and
    /// the engine's flow algorithm, a layout replaces the engine's objects. It also holds the edit modes of the
    /// layout designer, which only the full version uses.
    /// </summary>
    public class DesignManager
    {
        CppInterface mCppInterface;
        DataManager mDataManager;
        Material mFluidMaterial;
        FluidParams mFluidParams = new FluidParams_impl();

        public bool moveXZ_mode { get; private set; }
        public bool moveY_mode { get; private set; }
        public bool resizeXZ_mode { get; private set; }
        public bool resizeY_mode { get; private set; }
        public bool rotateX_mode { get; set; }
        public bool rotateY_mode { get; set; }
        public bool rotateZ_mode { get; set; }

        public DesignManager(CppInterface cppInterface, DataManager dataManager, Material fluidMaterial)
        {
            mCppInterface = cppInterface;
            mDataManager = dataManager;
            mFluidMaterial = fluidMaterial;
        }

        /// <summary>
        /// The data store hands out its shared built-in instance, so the look kept here is a copy that the
        /// setters below may change.
        /// </summary>
        public void loadFluidParams(int id) {
            FluidParams fp = mDataManager.getFluidParams(id);
            if (fp == null) {
                return;
            }
            mFluidParams = new FluidParams_impl {
                fldPar_Id = fp.fldPar_Id,
                fldPar_Name = fp.fldPar_Name,
                fldPar_BuiltIn = fp.fldPar_BuiltIn,
                fldPar_ColoredPatternsOn = fp.fldPar_ColoredPatternsOn,
                fldPar_ColoredPatternId = fp.fldPar_ColoredPatternId,
                fldPar_Transparency = fp.fldPar_Transparency,
                fldPar_FresnelPower = fp.fldPar_FresnelPower,
                fldPar_RefractionPower = fp.fldPar_RefractionPower,
                fldPar_ColorIntensity = fp.fldPar_ColorIntensity,
                fldPar_Algorithm = fp.fldPar_Algorithm,
            };
            applyFluidLook();
            mCppInterface.setEngineParameter(EngineParam.Algorithm, fp.fldPar_Algorithm);
        }

        /// <summary>
        /// Element coordinates are fractions of the box; the engine takes whole cells, so each one is scaled by
        /// the box size and truncated.
        /// </summary>
        public void loadDesign(int id) {
            Design des = mDataManager.getDesign(id);
            if (des == null) {
                return;
            }
            int sizeX = mCppInterface.getFluidBoxSizeX();
            int sizeY = mCppInterface.getFluidBoxSizeY();
            int sizeZ = mCppInterface.getFluidBoxSizeZ();
            mCppInterface.removeAllObjectsAndFluid();
            foreach (DesignElement el in des.designElements) {
                mCppInterface.createCompleteObject(el.desEl_Type,
                    (int) (el.desEl_MinX * sizeX), (int) (el.desEl_MinY * sizeY), (int) (el.desEl_MinZ * sizeZ),
                    (int) (el.desEl_MaxX * sizeX), (int) (el.desEl_MaxY * sizeY), (int) (el.desEl_MaxZ * sizeZ),
                    el.desEl_Dir, el.desEl_Param1);
            }
            mCppInterface.sealDesign();
        }

        public void setTransparency(float val) {
            mFluidParams.fldPar_Transparency = val;
            applyFluidLook();
        }

        public void setFreslenPower(float val) {
            mFluidParams.fldPar_FresnelPower = val;
            applyFluidLook();
        }

        public void setRefractionPower(float val) {
            mFluidParams.fldPar_RefractionPower = val;
            applyFluidLook();
        }

        public void setColorsIntensity(float val) {
            mFluidParams.fldPar_ColorIntensity = val;
            applyFluidLook();
        }

        public int getAlgorithmId() {
            return (int) mCppInterface.getEngineParameter(EngineParam.Algorithm);
        }

        void applyFluidLook() {
            mFluidMaterial.SetShaderParameter("Transparency", mFluidParams.fldPar_Transparency);
            mFluidMaterial.SetShaderParameter("FresnelPower", mFluidParams.fldPar_FresnelPower);
            mFluidMaterial.SetShaderParameter("RefractionPower", mFluidParams.fldPar_RefractionPower);
            mFluidMaterial.SetShaderParameter("ColorIntensity", mFluidParams.fldPar_ColorIntensity);
            mFluidMaterial.SetShaderParameter("ColoredPatterns", mFluidParams.fldPar_ColoredPatternsOn ? 1.0f : 0.0f);
            mFluidMaterial.SetShaderParameter("ColoredPatternId", mFluidParams.fldPar_ColoredPatternId);
        }
    }
}
