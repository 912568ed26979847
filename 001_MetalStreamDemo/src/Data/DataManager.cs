/*
 * Abstract store for options, fluid parameter sets and designs. It combines persistent user
 * entries, supplied by subclasses, with built-in presets held in memory. The constructor fills the
 * two built-in lists once. After that, the non-abstract lookups route by the sign of the id:
 * negative ids are served from those lists, and zero or positive ids from the subclass's saved
 * data. Listing methods take a flag to pick built-in or user entries, and the name helpers scan
 * only user entries to propose the first free default name.
 */
using System;
using System.Collections.Generic;
using Urho;
using MetalStreamDemo.Data;

namespace MetalStreamDemo.Data
{
public abstract class DataManager
{
	/// <summary>
	/// Options are keyed by name and stored as string, int or float; the int and float getters
	/// return nullable types, leaving room for an absent value.
	/// </summary>
	public abstract void setOption(string optName, string val);
	public abstract void setOption(string optName, int val);
	public abstract void setOption(string optName, float val);
	public abstract string getOptionAsString(string optName);
	public abstract int? getOptionAsInt(string optName);
	public abstract float? getOptionAsFloat(string optName);
	
	public abstract IEnumerable<Pair<int, string>> getAllFluidParams();
	public abstract FluidParams getSavedFluidParams(int id);
	public abstract int  addFluidParams(FluidParams fp); //DataFactory.createFluidParams()でFluidParamsオブジェクトを作る前に、ユニークなnameを得るためのgetDefaultAndUniqueFluidParamsName()を使う。後は、getAllFluidParams()、getFluidParams(id)で探して、更新すれば良い。
	public abstract bool updateFluidParams(FluidParams fp);
	public abstract bool deleteFluidParams(int id);
	public abstract void deleteAllFluidParams();
	//内蔵のプリセットとユーザが作ったFluidParams
	public IEnumerable <Pair<int, string>> getAllFluidParams(bool builtIn)
	{
		// true selects the in-memory presets and false the subclass's saved entries; the two sets
		// are never merged here.
		if (!builtIn)
			return getAllFluidParams();
		else
			return getAllBuiltInFluidParams();
	}
	public FluidParams getFluidParams(int id)
	{
		// All built-in presets have negative ids (-1, -3, -4, -7), so 0 and above always go to the
		// subclass. For example, getFluidParams(-3) returns the preset named Colored water, while
		// getFluidParams(5) asks the subclass.
		if (id >= 0 ) //FluidParams.fldPar_IdはAutoincなのでこちらを使う。
			return getSavedFluidParams(id);
		else
			return getBuiltInFluidParams(id);
	}
	/// <summary>
	/// Tries FluidParams1 through FluidParams999 and returns the first one no saved entry uses.
	/// Names are compared upper-cased, so a difference in case still counts as a clash: saved names
	/// fluidparams1 and FluidParams2 give FluidParams3. Built-in names are not checked, and an
	/// empty string means all 999 are taken.
	/// </summary>
	public string getDefaultAndUniqueFluidParamsName()
	{
		var entries = getAllFluidParams(false);
		for (int i = 1; i < 1000; i++)
		{
			bool exists = false;
			foreach (var e in entries)
				if (e.second.ToUpper() == ("FluidParams" + i.ToString()).ToUpper())
				{
					exists = true;
					break;
				}
			if (!exists)
				return "FluidParams" + i.ToString();
		}
		return "";
	}
	
	
	public abstract IEnumerable<Pair<int, string>> getAllDesigns();
	public abstract Design getSavedDesign(int id);
	public abstract bool updateDesign(Design des);
	public abstract int  addDesign(Design des);
	public abstract bool deleteDesign(int id);
	public abstract void deleteAllDesigns();
	//内蔵のサンプルとユーザが作ったDesign
	public IEnumerable<Pair<int, string>> getAllDesigns(bool builtIn)
	{
		// true lists the in-memory sample designs and false the subclass's saved designs.
		if (!builtIn)
			return getAllDesigns();
		else
			return getAllBuiltInDesigns();
	}
	public Design getDesign(int id)
	{
		// Built-in designs use ids -1, -3, -18, -21 and -31, all below zero, so the sign alone
		// decides the source.
		if (id >= 0)
			return getSavedDesign(id);
		else
			return getBuiltInDesign(id);
	}
	/// <summary>
	/// Same search as for fluid params, but with the prefix Layout. It returns the first of Layout1
	/// through Layout999 that matches no saved design name case-insensitively, or an empty string
	/// if none is free.
	/// </summary>
	public string getDefaultAndUniqueDesignName()
	{
		var entries = getAllDesigns(false);
		for (int i = 1; i < 1000; i++)
		{
			bool exists = false;
			foreach (var e in entries)
				if (e.second.ToUpper() == ("Layout" + i.ToString()).ToUpper())
				{
					exists = true;
					break;
				}
			if (!exists)
				return "Layout" + i.ToString();
		}
		return "";
	}

	/// <summary>
	/// Built-in presets, set once by the constructor; getAllBuiltInFluidParams and
	/// getBuiltInFluidParams read it and need it set first.
	/// </summary>
	private List <FluidParams> mBuiltInFluidParams;
	void setBuiltInFluidParams()
    {
		List <FluidParams> fp = new List<FluidParams>();
		// Preset ids must stay negative for getFluidParams to reach this list, and unique because
		// the lookup returns the first match. Each name holds two variants separated by a pipe.
		// All four presets select MoreTurbelentFlow rather than Algorithm.Default.
		fp.Add(new FluidParams_impl
		{
			fldPar_Id = -1,
			fldPar_BuiltIn = true,
			fldPar_Name = "Clean water|Czysta woda",
			fldPar_ColoredPatternsOn = false,
			fldPar_ColoredPatternId = 0,
			fldPar_Transparency = 0.95f,
			fldPar_FresnelPower = 0.6f,
			fldPar_RefractionPower = 0.3f,
			fldPar_ColorIntensity = 0.0f,
			fldPar_Algorithm = (int)Algorithm.MoreTurbelentFlow,
		});
		// The second variant of this name contains leading spaces and a newline, kept verbatim.
		fp.Add(new FluidParams_impl
		{
			fldPar_Id = -3,
			fldPar_BuiltIn = true,
			fldPar_Name = "Colored water|   Woda\nzabarwiona",
			fldPar_ColoredPatternsOn = false,
			fldPar_ColoredPatternId = 0,
			fldPar_Transparency = 0.35f,
			fldPar_FresnelPower = 0.5f,
			fldPar_RefractionPower = 0.3f,
			fldPar_ColorIntensity = 0.8f,
			fldPar_Algorithm = (int)Algorithm.MoreTurbelentFlow,
		});
		// This is the only preset with colored patterns on. It and Paint are the only opaque
		// presets (transparency 0), and Paint raises color intensity to 1.05 from the 1.0 used
		// here.
		fp.Add(new FluidParams_impl
		{
			fldPar_Id = -4,
			fldPar_BuiltIn = true,
			fldPar_Name = "Colored patterns|Kolorowe wzory",
			fldPar_ColoredPatternsOn = true,
			fldPar_ColoredPatternId = 0,
			fldPar_Transparency = 0.0f,
			fldPar_FresnelPower = 0.5f,
			fldPar_RefractionPower = 0.3f,
			fldPar_ColorIntensity = 1.0f,
			fldPar_Algorithm = (int)Algorithm.MoreTurbelentFlow,
		});
		fp.Add(new FluidParams_impl
		{
			fldPar_Id = -7,
			fldPar_BuiltIn = true,
			fldPar_Name = "Paint|Farba",
			fldPar_ColoredPatternsOn = false,
			fldPar_ColoredPatternId = 0,
			fldPar_Transparency = 0.0f,
			fldPar_FresnelPower = 0.5f,
			fldPar_RefractionPower = 0.3f,
			fldPar_ColorIntensity = 1.05f,
			fldPar_Algorithm = (int)Algorithm.MoreTurbelentFlow,
		});
		mBuiltInFluidParams = fp;
	}
	/// <summary>
	/// Built-in sample designs, set once by the constructor and read by getAllBuiltInDesigns and
	/// getBuiltInDesign.
	/// </summary>
	private List <Design> mBuiltInDesigns;
	void setBuiltInDesigns()
    {
		List <Design> res = new List<Design>();
		// Element bounds are fractions of the unit box, with a min and max per axis, and each
		// element's des_Id repeats its design's id. Here an infusion on the X=0 face pushes along
		// PlusX toward a floor sink in the far corner (X and Z 0.8 to 1, Y up to 0.05).
		res.Add(new Design_impl
		{
			des_Id = -1,
			des_Name = "Simple flow|Prosty przepływ",
			des_BuiltIn = true,
			designElements = new List<DesignElement>() {
				new DesignElement_impl {
					// In these presets only infusion elements set a non-zero desEl_Param1.
					des_Id = -1,
					desEl_Type = (int)ObjectType.Infusion, 
					desEl_MinX = 0.0f, desEl_MinY = 0.3f, desEl_MinZ = 0.4f, desEl_MaxX = 0.1f, desEl_MaxY = 0.8f, desEl_MaxZ = 0.7f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 16, desEl_MaterialId = 1 
				},
				new DesignElement_impl {
					des_Id = -1, 
					desEl_Type = (int)ObjectType.Sink, 
					desEl_MinX = 0.8f, desEl_MinY = 0.0f, desEl_MinZ = 0.8f, desEl_MaxX = 1f, desEl_MaxY = 0.05f, desEl_MaxZ = 1f, 
					desEl_Dir = (int)Direction.PlusY, desEl_MaterialId = 1 
				 }, 
			},
		});
		// This design has an infusion but no sink.
		res.Add(new Design_impl
		{
			des_Id = -3,
			des_Name = "Stagnant fluid|Ciecz stojąca",
			des_BuiltIn = true,
			designElements = new List<DesignElement>() {
				new DesignElement_impl {
					des_Id = -3,
					desEl_Type = (int)ObjectType.Infusion, 
					desEl_MinX = 0.0f, desEl_MinY = 0.1f, desEl_MinZ = 0.4f, desEl_MaxX = 0.1f, desEl_MaxY = 0.6f, desEl_MaxZ = 0.7f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 16, desEl_MaterialId = 1 
				}, 
			},
		});
		// Coordinates are written on a 16-step grid as steps/16, and the * 1f leaves them
		// unchanged; for example, the first wall's MinX is 10.5f/16f = 0.65625. Three full-height
		// walls (Y 0 to 1) stand between the infusion near X=0 and a floor sink spanning X 14.5/16
		// to 1.
		res.Add(new Design_impl
		{
			des_Id = -18,
			des_Name = "Three towers|Trzy wieże",
			des_BuiltIn = true,
			designElements = new List<DesignElement>() {
				new DesignElement_impl {
					des_Id = -18,
					desEl_Type = (int)ObjectType.Infusion, 
					desEl_MinX = (0f / 16f) * 1f, desEl_MinY = (8f / 16f) * 1f, desEl_MinZ = (6f / 16f) * 1f, 
					desEl_MaxX = (2.25f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (11.5f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 35.030f, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -18,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (10.5f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (8.5f / 16f) * 1f, 
					desEl_MaxX = (12f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (12.5f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None,  desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -18,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (7.5f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (4f / 16f) * 1f, 
					desEl_MaxX = (9f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (8f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None,  desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -18,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = (14.5f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (5.5f / 16f) * 1f, 
					desEl_MaxX = (16f / 16f) * 1f, desEl_MaxY = (1f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusY,  desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -18,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (4.75f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (10f / 16f) * 1f, 
					desEl_MaxX = (6.25f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (14.5f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None,  desEl_Param1 = 0, desEl_MaterialId = 1
				}
				
			},
		});
		// A shelf wall spans Y 11/16 to 12/16 across the full Z depth under the high infusion.
		// There are three sinks: a MinusX-facing strip on the +X face up to Y 6/16, and two floor
		// strips at X 0 to 2/16 and X 14.75/16 to 15.75/16.
		res.Add(new Design_impl
		{
			des_Id = -21,
			des_Name = "Waterfall|Wodospad",
			des_BuiltIn = true,
			designElements = new List<DesignElement>() {
				new DesignElement_impl {
					des_Id = -21,
					desEl_Type = (int)ObjectType.Infusion, 
					desEl_MinX = (0f / 16f) * 1f, desEl_MinY = (11f / 16f) * 1f, desEl_MinZ = (2.5f / 16f) * 1f, 
					desEl_MaxX = (2.5f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (13f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 42.2655f, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -21,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = ((16f - 0.25f) / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (16f / 16f) * 1f, desEl_MaxY = (6f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.MinusX,  desEl_Param1 = 0, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -21,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (0f / 16f) * 1f, desEl_MinY = (11f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (6.5f / 16f) * 1f, desEl_MaxY = (12f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None, desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -21,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = (0f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (2f / 16f) * 1f, desEl_MaxY = (1f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusY, desEl_Param1 = 0, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -21,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = (14.75f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (15.75f / 16f) * 1f, desEl_MaxY = (1f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusY, desEl_Param1 = 0, desEl_MaterialId = 1 
				}
			},
		});
		// Two full-height baffles come from opposite Z sides: X 11.25/16 to 11.75/16 covers Z 0 to
		// 9/16, and X 4/16 to 4.5/16 covers Z 4/16 to 1. A third, lower wall reaches Y 10/16.
		// Sinks sit on the +X face in the lower front corner and on the -X face above the
		// infusion's side.
		res.Add(new Design_impl
		{
			des_Id = -31,
			des_Name = "Winding flow|Kręty przepływ",
			des_BuiltIn = true,
			designElements = new List<DesignElement>() {
				new DesignElement_impl {
					des_Id = -31,
					desEl_Type = (int)ObjectType.Infusion, 
					desEl_MinX = (0.25f / 16f) * 1f, desEl_MinY = (8f / 16f) * 1f, desEl_MinZ = (9.5f / 16f) * 1f, 
					desEl_MaxX = (2f / 16f) * 1f, desEl_MaxY = (15f / 16f) * 1f, desEl_MaxZ = (13.5f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 16.3955f, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -31,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = (15.75f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (16f / 16f) * 1f, desEl_MaxY = (8f / 16f) * 1f, desEl_MaxZ = (7f / 16f) * 1f, 
					desEl_Dir = (int)Direction.PlusX,  desEl_Param1 = 0, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -31,
					desEl_Type = (int)ObjectType.Sink,
					desEl_MinX = (0f / 16f) * 1f, desEl_MinY = (8f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (0.25f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (2.5f / 16f) * 1f, 
					desEl_Dir = (int)Direction.MinusX, desEl_Param1 = 0, desEl_MaterialId = 1 
				},
				new DesignElement_impl
				{
					des_Id = -31,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (11.25f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (0f / 16f) * 1f, 
					desEl_MaxX = (11.75f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (9f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None, desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -31,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (4f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (4f / 16f) * 1f, 
					desEl_MaxX = (4.5f / 16f) * 1f, desEl_MaxY = (16f / 16f) * 1f, desEl_MaxZ = (16f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None, desEl_Param1 = 0, desEl_MaterialId = 1
				},
				new DesignElement_impl
				{
					des_Id = -31,
					desEl_Type = (int)ObjectType.Wall,
					desEl_MinX = (8f / 16f) * 1f, desEl_MinY = (0f / 16f) * 1f, desEl_MinZ = (10f / 16f) * 1f, 
					desEl_MaxX = (9.75f / 16f) * 1f, desEl_MaxY = (10f / 16f) * 1f, desEl_MaxZ = (13f / 16f) * 1f, 
					desEl_Dir = (int)Direction.None, desEl_Param1 = 0, desEl_MaterialId = 1
				}
				
			},
		});
		mBuiltInDesigns = res;
	}

	/// <summary>
	/// Runs before any subclass constructor body, so the built-in lookups work as soon as an
	/// instance exists.
	/// </summary>
	public DataManager() 
	{
		setBuiltInFluidParams();
		setBuiltInDesigns();
	}
	/// <summary>
	/// Builds a new list of (id, name) pairs in insertion order on every call; names keep both
	/// pipe-separated variants.
	/// </summary>
	public IEnumerable<Pair<int, string>> getAllBuiltInFluidParams()
	{
		List <Pair<int, string>> res = new List<Pair<int, string>>();
		for (int i = 0; i < mBuiltInFluidParams.Count; i++)
		{
			FluidParams f = mBuiltInFluidParams[i];
			res.Add(new Pair<int,string> { first = f.fldPar_Id, second = f.fldPar_Name });
		}
		return res;
	}
	/// <summary>
	/// Linear search by id that returns the list's own entry, or null for an id no preset has, such
	/// as -2.
	/// </summary>
	public FluidParams getBuiltInFluidParams(int id)
	{
	    foreach (var f in mBuiltInFluidParams)
        	if (f.fldPar_Id == id)
				return f;
		return null;
	}
	public IEnumerable<Pair<int, string>> getAllBuiltInDesigns()
	{
		List <Pair<int, string>> res = new List<Pair<int, string>>();
		for (int i = 0; i < mBuiltInDesigns.Count; i++)
		{
			Design f = mBuiltInDesigns[i];
			res.Add(new Pair<int,string> { first = f.des_Id, second = f.des_Name});
		}
		return res;
	}
	/// <summary>
	/// Same linear search over designs; an unknown id such as -2 gives null.
	/// </summary>
	public Design getBuiltInDesign(int id)
    {
		for (int i = 0; i < mBuiltInDesigns.Count; i++)
		{
			Design f = mBuiltInDesigns[i];
			if (f.des_Id == id)
				return f;
		}
		return null;
	}

}

} //namespace MetalStreamDemo.Data
