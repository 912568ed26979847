/*
 * Exposes a native simulation library to managed code as plain C# methods and declares three
 * abstract platform hooks: one for saving a string under a file name, one for battery level and
 * charging state, and one parameterless action. Every public method on CppInterface forwards to a
 * matching P/Invoke entry point, converting only at the boundary: enums become ints, booleans
 * become -1/0 codes, and Urho vectors are split into three floats. The managed side keeps no state
 * of its own, so the native library alone holds the manager, the fluid, the terrains and the
 * design objects. Any order of calls the library needs is not checked here.
 */
namespace MetalStreamDemo
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Abstract hook with one abstract method; a subclass decides how the given string ends up
	/// stored under fileName.
	/// </summary>
	public abstract class FileSaver
	{
		public abstract void saveString(string fileName, string str);
	}

	/// <summary>
	/// Abstract hook whose subclasses report the battery level as an int and the charging state as
	/// a bool.
	/// </summary>
	public abstract class BatteryInfo
	{
		public abstract int getLevel();
		public abstract bool isCharging();
	}

	/// <summary>
	/// Abstract hook with a single parameterless action that subclasses implement.
	/// </summary>
	public abstract class GoToShop
	{
		public abstract void go();
	}

	/// <summary>
	/// Holds no fields and all its externs are static, so every instance reaches the same native
	/// state.
	/// </summary>
	public class CppInterface
	{
		/// <summary>
		/// The library name has no extension, so the runtime adds the platform's prefix and suffix
		/// when loading it. If the library or an entry point is missing, .NET throws
		/// DllNotFoundException or EntryPointNotFoundException on the first call, not when the
		/// class loads.
		/// </summary>
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_utworzGlownyManager();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_usunGlownyManager();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_pause();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_resume();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_doComputeSteps();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_runMainComputeLoop();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_przygotujDoRenderowania();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_daneDoRenderPrzekazane();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int c_dajIloscWierzcholkowZewnCieczy();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern IntPtr c_dajBuforWierzcholkowZewnCieczy();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int c_dajIloscIndeksowTrojkatowZewnCieczy();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern IntPtr c_dajBuforIndeksowTrojkatowZewnCieczy();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_setG(float x, float y, float z);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_dajIloscTerenow();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_dajIloscObiektowTerenu(int indTer);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_dajIloscWierzcholkowTerenu(int indTer, int j);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void  c_wypelnijVertexBufTerenu(int indTer, int j, IntPtr pv, int stride, int maxVertCount);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int  c_dajIloscIndeksowTrojkatowTerenu(int indTer, int j);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void  c_wypelnijIndexBufTerenu(int indTer, int j, IntPtr pi, int maxIndexCount);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_dajCentrumX();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_dajCentrumY();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_dajCentrumZ();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern IntPtr c_getGravityArrowVertexBuf();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int c_getGravityArrowVertexCount();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern IntPtr c_getGravityArrowAABB();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_getGeneralParameter(int i);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void c_setGeneralParameter(int i, float val);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_getEngineParameter(int i);
		/// <summary>
		/// Declared as returning a float, but setEngineParameter drops that value.
		/// </summary>
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float c_setEngineParameter(int i, float val);
		//design --
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_setDesignMode(int designMode);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int c_designUpdateAvailable();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_changesReflected();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_resizeXZ_object(int objInd, float wx, float wy, float wz);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_resizeY_object(int objInd, float wyx, float wyy, float wyz);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_moveXZ_object(int objInd, float wx, float wy, float wz);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_moveY_object(int objInd, float wyx, float wyy, float wyz);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_rotateX_object(int objInd, float d, float x, float y, float z);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_rotateY_object(int objInd, float d, float x, float y, float z);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_rotateZ_object(int objInd, float d, float x, float y, float z);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_createObject(int objType);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_deleteObject(int objInd);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectUniqueIndex(int terInd, int objInd);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectsCount();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectType(int objInd);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectMin(int objInd, int member);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectMax(int objInd, int member);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getObjectDir(int objInd);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern float	c_getObjectParam(int objInd, int parInd);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_setObjectParam(int objInd, int parInd, float val);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_removeAllObjectsAndFluid();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_removeFluid();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_createCompleteObject(int objType, int minX, int minY, int minZ, int maxX, int maxY, int maxZ, int dir, float par1);
		[DllImport("MetalStreamDemoCppLib")]
		private static extern void	c_countInnerCells();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getFluidBoxSizeX();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getFluidBoxSizeY();
		[DllImport("MetalStreamDemoCppLib")]
		private static extern int	c_getFluidBoxSizeZ();

		public void createMainManager()
		{
			c_utworzGlownyManager();
		}
		public void destroyMainManager()
		{
			c_usunGlownyManager();
		}
		public void pauseMainLoop()
		{
			c_pause();
		}
		public void resumeMainLoop()
		{
			c_resume();
		}
		public void doComputeSteps()
		{
			c_doComputeSteps();
		}
		public void runMainComputeLoop()
		{
			c_runMainComputeLoop();
		}
		/// <summary>
		/// Returns the native int unchanged; the wrapper gives it no meaning.
		/// </summary>
		public int przygotujDoRenderowania()
		{
			return c_przygotujDoRenderowania();
		}
		/// <summary>
		/// The native entry point is declared as returning an int, but this wrapper discards it.
		/// </summary>
		public void daneDoRenderPrzekazane()
		{
			c_daneDoRenderPrzekazane();
		}
		public int dajIloscWierzcholkowZewnCieczy()
		{
			return c_dajIloscWierzcholkowZewnCieczy();
		}
		/// <summary>
		/// Returns a raw pointer into native memory with no copy on the managed side; the element
		/// count comes from dajIloscWierzcholkowZewnCieczy.
		/// </summary>
		public IntPtr dajBuforWierzcholkowZewnCieczy()
		{
			return c_dajBuforWierzcholkowZewnCieczy();
		}
		public int dajIloscIndeksowTrojkatowZewnCieczy()
		{
			return c_dajIloscIndeksowTrojkatowZewnCieczy();
		}
		public IntPtr dajBuforIndeksowTrojkatowZewnCieczy()
		{
			return c_dajBuforIndeksowTrojkatowZewnCieczy();
		}
		public void setG(float x, float y, float z)
		{
			c_setG(x, y, z);
		}
		public int dajIloscTerenow()
		{
			return c_dajIloscTerenow();
		}
		public int dajIloscObiektowTerenu(int indTer)
		{
			return c_dajIloscObiektowTerenu(indTer);
		}
		public int dajIloscWierzcholkowTerenu(int indTer, int j)
		{
			return c_dajIloscWierzcholkowTerenu(indTer, j);
		}
		/// <summary>
		/// The caller owns pv. pv, stride and maxVertCount pass through unchecked, so a caller can
		/// size the buffer from dajIloscWierzcholkowTerenu with the same indTer and j.
		/// </summary>
		public void wypelnijVertexBufTerenu(int indTer, int j, IntPtr pv, int stride, int maxVertCount)
		{
			c_wypelnijVertexBufTerenu(indTer, j, pv, stride, maxVertCount);
		}
		public int dajIloscIndeksowTrojkatowTerenu(int indTer, int j)
		{
			return c_dajIloscIndeksowTrojkatowTerenu(indTer, j);
		}
		/// <summary>
		/// Same pattern for indices: size pi from dajIloscIndeksowTrojkatowTerenu with the same
		/// indTer and j, and pass that capacity as maxIndexCount.
		/// </summary>
		public void wypelnijIndexBufTerenu(int indTer, int j, IntPtr pi, int maxIndexCount)
		{
			c_wypelnijIndexBufTerenu(indTer, j, pi, maxIndexCount);
		}
		public float dajCentrumX()
		{
			return c_dajCentrumX();
		}
		public float dajCentrumY()
		{
			return c_dajCentrumY();
		}
		public float dajCentrumZ()
		{
			return c_dajCentrumZ();
		}
		public IntPtr getGravityArrowVertexBuf()
		{
			return c_getGravityArrowVertexBuf();
		}
		public int getGravityArrowVertexCount()
		{
			return c_getGravityArrowVertexCount();
		}
		public IntPtr getGravityArrowAABB()
		{
			return c_getGravityArrowAABB();
		}
		public float getGeneralParameter(GeneralParam genPar)
		{
			return c_getGeneralParameter((int)genPar);
		}
		/// <summary>
		/// Any nonzero value reads as on. For example, -1.0f and 0.5f give true, 0.0f gives false,
		/// -0.0f also gives false because it compares equal to 0.0f, and NaN gives true.
		/// </summary>
		public bool  getGeneralSwitch(GeneralParam genPar)
		{
			return c_getGeneralParameter((int)genPar) != 0.0f;
		}
		public void  setGeneralParameter(GeneralParam genPar, float val)
		{
			c_setGeneralParameter((int)genPar, val);
		}
		/// <summary>
		/// Writes -1.0f for on and 0f for off into a general parameter slot, so getGeneralSwitch
		/// reads the value back as true or false.
		/// </summary>
		public void  setEngineSwitch(GeneralParam genPar, bool  on)
		{
			c_setGeneralParameter((int)genPar, on ? -1.0f : 0f);
		}
		// engine:
		public float getEngineParameter(EngineParam engPar)
		{
			return c_getEngineParameter((int)engPar);
		}
		/// <summary>
		/// Uses the same nonzero test as getGeneralSwitch, applied to the engine parameter table.
		/// </summary>
		public bool  getEngineSwitch(EngineParam engPar)
		{
			return c_getEngineParameter((int)engPar) != 0.0f;
		}
		public void  setEngineParameter(EngineParam engPar, float val)
		{
			c_setEngineParameter((int)engPar, val);
		}
		/// <summary>
		/// Stores on as -1.0f and off as 0f, matching the encoding that getEngineSwitch decodes.
		/// </summary>
		public void  setEngineSwitch(EngineParam engPar, bool  on)
		{
			c_setEngineParameter((int)engPar, on ? -1.0f : 0f);
		}
		// design --
		public void  setDesignMode(bool  designMode)
		{
			// Crosses the boundary as an int: -1 for true, 0 for false.
			c_setDesignMode(designMode ? -1 : 0);
		}
		public bool designUpdateAvailable()
		{
			// Any nonzero native result counts as available.
			return c_designUpdateAvailable() != 0;
		}
		public void  changesReflected()
		{
			c_changesReflected();
		}
		/// <summary>
		/// The vector's X, Y and Z are passed as three separate floats; the move, resize and rotate
		/// wrappers below unpack their vectors the same way.
		/// </summary>
		public void  resizeXZ_object(int objInd, Urho.Vector3 resize)
		{
			c_resizeXZ_object(objInd, resize.X, resize.Y, resize.Z);
		}
		public void  resizeY_object(int objInd, Urho.Vector3 world_dy)
		{
			c_resizeY_object(objInd, world_dy.X, world_dy.Y, world_dy.Z);
		}
		public void  moveXZ_object(int objInd, Urho.Vector3 move)
		{
			c_moveXZ_object(objInd, move.X, move.Y, move.Z);
		}
		public void  moveY_object(int objInd, Urho.Vector3 world_dy)
		{
			c_moveY_object(objInd, world_dy.X, world_dy.Y, world_dy.Z);
		}
		/// <summary>
		/// d is passed through on its own, ahead of the three vector components.
		/// </summary>
		public void  rotateX_object(int objInd, float d, Urho.Vector3 world_d)
		{
			c_rotateX_object(objInd, d, world_d.X, world_d.Y, world_d.Z);
		}
		public void  rotateY_object(int objInd, float d, Urho.Vector3 world_d)
		{
			c_rotateY_object(objInd, d, world_d.X, world_d.Y, world_d.Z);
		}
		public void  rotateZ_object(int objInd, float d, Urho.Vector3 world_d)
		{
			c_rotateZ_object(objInd, d, world_d.X, world_d.Y, world_d.Z);
		}
		public void  createObject(ObjectType objType)
		{
			c_createObject((int)objType);
		}
		public void  deleteObject(int objInd)
		{
			c_deleteObject(objInd);
		}
		public int getObjectUniqueIndex(int terInd, int objInd)
		{
			return c_getObjectUniqueIndex(terInd, objInd);
		}
		public int getObjectsCount()
		{
			return c_getObjectsCount();
		}
		/// <summary>
		/// The native int is cast straight to ObjectType with no check, so a value matching no
		/// member still gives an ObjectType value. Code that switches on the result needs a default
		/// branch.
		/// </summary>
		public ObjectType getObjectType(int objInd)
		{
			return (ObjectType)c_getObjectType(objInd);
		}
		/// <summary>
		/// member is a raw int index passed through unchecked; the result is the native int as
		/// returned.
		/// </summary>
		public int getObjectMin(int objInd, int member)
		{
			return c_getObjectMin(objInd, member);
		}
		public int getObjectMax(int objInd, int member)
		{
			return c_getObjectMax(objInd, member);
		}
		public int getObjectDir(int objInd)
		{
			return c_getObjectDir(objInd);
		}
		public float getObjectParam(int objInd, int parInd)
		{
			return c_getObjectParam(objInd, parInd);
		}
		public void  setObjectParam(int objInd, int parInd, float val)
		{
			c_setObjectParam(objInd, parInd, val);
		}
		public void  removeAllObjectsAndFluid()
		{
			c_removeAllObjectsAndFluid();
		}
		public void  removeFluid()
		{
			c_removeFluid();
		}
		/// <summary>
		/// Takes the object type as a raw int, unlike createObject, which takes ObjectType, and
		/// returns the native int result unchanged.
		/// </summary>
		public int createCompleteObject(int objType, int minX, int minY, int minZ, int maxX, int maxY, int maxZ, int dir, float par1)
		{
			return c_createCompleteObject(objType, minX, minY, minZ, maxX, maxY, maxZ, dir, par1);
		}
		/// <summary>
		/// Forwards to c_countInnerCells; no other wrapper reaches that entry point.
		/// </summary>
		public void  sealDesign()
		{
			c_countInnerCells();
		}
		/// <summary>
		/// Each axis size comes from its own native call, so the three values are read separately
		/// rather than as one snapshot.
		/// </summary>
		public int getFluidBoxSizeX()
		{
			return c_getFluidBoxSizeX();
		}
		public int getFluidBoxSizeY()
		{
			return c_getFluidBoxSizeY();
		}
		public int getFluidBoxSizeZ()
		{
			return c_getFluidBoxSizeZ();
		}
	}
}
