/*
 * Defines the integer-backed enumerations the program shares: material and object kinds, keys for
 * general and engine parameters, colored-pattern modes, flow algorithm, axis directions and
 * language. Every member has an explicit value, so the data layer's int casts keep their meaning.
 */
using System;
using Urho;

namespace MetalStreamDemo
{
public enum MaterialId
{
    Infusion = 9,
    Wall = 10,
    Sink = 11,
	Pipes1 = 12,
	Sheet = 15,
	FluidTransp = 17,
	FluidTranspVertColor = 18,
	FluidTranspTextured = 19,
	Highlighted = 20,
	Environment = 21,
	Axises = 22,
	FluidTranspWorldTextured = 23,
}

public enum ObjectType
{
    None = 0,
    Wall = 1,
    Infusion = 2,
    Sink = 3,
}

public enum GeneralParam
{
    UseBackgroundComputeThread = 0,
    LengthOfCameraPosQueue = 1,
    LengthOfCameraRotQueue = 2,
    DebugValue = 3,
    DesignMode = 4, 
    MaxFluidVertexCount = 5,
    FluidBoxSizeInd = 6,
    FluidBoxSizeFactor1 = 7,
    DefaultFluidBoxSizeInd = 8,
}
public enum EngineParam
{
    ComputeThreads = 0,
    Algorithm = 1,
    FluidUVsComputing = 2,
    ManualComputeThreads = 3,
}

public enum ColoredPatternsMode {
    Off = 0,
    On = 1,
    FrontFacing = 2,
    BackFacing = 3,
}

internal enum Algorithm {
    MoreTurbelentFlow = 1,
    MoreLinerFlow = 2,
    /// <summary>
    /// Default is an alias of MoreLinerFlow (value 2), not a third algorithm.
    /// </summary>
    Default = MoreLinerFlow,
}

/// <summary>
/// Axis directions come in pairs, with even values pointing along minus and odd values along plus;
/// None follows as 6.
/// </summary>
public enum Direction {
    MinusX = 0,
    PlusX = 1,
    MinusY = 2,
    PlusY = 3,
    MinusZ = 4,
    PlusZ = 5,
    None = 6,
}

public enum Language
{
    Polish = 0,
    English = 1,
}

} //namespace MetalStreamDemo
