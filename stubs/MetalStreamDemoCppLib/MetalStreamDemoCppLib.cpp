// Plain native stand-in of the demo's fluid engine (MetalStreamDemoCppLib); no fluid physics. It exports every
// c_... function that 001's CppInterface.cs imports and keeps their state: parameters, gravity, box size, the
// ordered object list exactly as created, box meshes for the container and each object (grouped by object type),
// a static gravity arrow, and a fluid amount that rises while an infusion exists and compute steps run (up to
// about half of the inner volume), drains at sinks the gravity does not turn the fluid away from, and is shown
// as a slab lying against the wall the gravity points to.
// Vertices are 6 floats (position, normal) in box units (the box spans 0..1 on each axis); indices are 32-bit.
#include <algorithm>
#include <cmath>
#include <cstring>
#include <mutex>
#include <thread>
#include <vector>

namespace {

enum GeneralParam { UseBackgroundComputeThread, LengthOfCameraPosQueue, LengthOfCameraRotQueue, DebugValue,
    DesignMode, MaxFluidVertexCount, FluidBoxSizeInd, FluidBoxSizeFactor1, DefaultFluidBoxSizeInd, GeneralCount };
enum EngineParam { ComputeThreads, Algorithm, FluidUVsComputing, ManualComputeThreads, EngineCount };
enum ObjectType { None, Wall, Infusion, Sink, TypeCount };
const int DirectionNone = 6;
const int BoxSizes[] = { 16, 24, 32, 40, 48, 56, 64 };
const int ParamCount = 4;
const float DrainShare = 0.01f;   // share of the fluid each contacted sink takes per step

struct Object {
    int type;
    int min[3];
    int max[3];
    int dir;
    float params[ParamCount];
};

struct Mesh {
    std::vector<float> vertices;
    std::vector<int> indices;
};

struct Manager {
    bool paused = false;
    long steps = 0;
    float g[3] = { 0.0f, -9.81f, 0.0f };
    float general[GeneralCount] = { 0, 10, 10, 0, 0, 65536, 3, 1, 3 };
    float engine[EngineCount] = { 0, 2, 0, -1 };
    bool designUpdate = true;
    bool fluidChanged = true;
    bool fluidHeld = false;   // between c_przygotujDoRenderowania and c_daneDoRenderPrzekazane
    std::vector<Object> objects;
    long innerCells = 0;
    float fluid = 0.0f;
    Mesh fluidMesh;
    std::vector<float> arrow;
    float arrowAABB[6] = { -0.07f, -0.15f, -0.07f, 0.07f, 0.15f, 0.07f };
};

std::mutex gMutex;
Manager* gManager = nullptr;

int boxSize(const Manager& m)
{
    int ind = std::min(std::max((int)m.general[FluidBoxSizeInd], 0), 6);
    return BoxSizes[ind];
}

// Six faces of a box, four vertices each with the face normal, two triangles per face.
void addBox(Mesh& mesh, const float* lo, const float* hi)
{
    for (int axis = 0; axis < 3; axis++) {
        for (int side = 0; side < 2; side++) {
            int u = (axis + 1) % 3, v = (axis + 2) % 3;
            int first = (int)(mesh.vertices.size() / 6);
            for (int corner = 0; corner < 4; corner++) {
                float p[3], n[3] = { 0, 0, 0 };
                p[axis] = side ? hi[axis] : lo[axis];
                p[u] = (corner == 1 || corner == 2) ? hi[u] : lo[u];
                p[v] = (corner >= 2) ? hi[v] : lo[v];
                n[axis] = side ? 1.0f : -1.0f;
                mesh.vertices.insert(mesh.vertices.end(), { p[0], p[1], p[2], n[0], n[1], n[2] });
            }
            int order[6] = { 0, 1, 2, 0, 2, 3 };
            if (!side)
                std::swap(order[1], order[2]), std::swap(order[4], order[5]);
            for (int i : order)
                mesh.indices.push_back(first + i);
        }
    }
}

// Terrain 0 is the container; terrain t (1..3) holds the objects of ObjectType t in creation order.
int objectOfTerrain(const Manager& m, int terrain, int j)
{
    if (terrain <= 0 || terrain >= TypeCount)
        return -1;
    for (size_t i = 0; i < m.objects.size(); i++)
        if (m.objects[i].type == terrain && j-- == 0)
            return (int)i;
    return -1;
}

bool terrainMesh(const Manager& m, int terrain, int j, Mesh& mesh)
{
    float lo[3] = { 0, 0, 0 }, hi[3] = { 1, 1, 1 };
    if (terrain != 0 || j != 0) {
        int i = objectOfTerrain(m, terrain, j);
        if (i < 0)
            return false;
        float size = (float)boxSize(m);
        for (int a = 0; a < 3; a++) {
            lo[a] = m.objects[i].min[a] / size;
            hi[a] = m.objects[i].max[a] / size;
        }
    }
    addBox(mesh, lo, hi);
    return true;
}

void buildFluidMesh(Manager& m)
{
    m.fluidMesh = Mesh();
    if (m.fluid <= 0.0f)
        return;
    int axis = 1;
    for (int a = 0; a < 3; a++)
        if (std::fabs(m.g[a]) > std::fabs(m.g[axis]))
            axis = a;
    float size = (float)boxSize(m);
    float thickness = std::min(m.fluid / (size * size * size), 1.0f);
    float lo[3] = { 0, 0, 0 }, hi[3] = { 1, 1, 1 };
    if (m.g[axis] > 0.0f)
        lo[axis] = 1.0f - thickness;
    else
        hi[axis] = thickness;
    addBox(m.fluidMesh, lo, hi);
}

void buildArrow(Manager& m)
{
    Mesh mesh;
    float shaftLo[3] = { -0.015f, -0.05f, -0.015f }, shaftHi[3] = { 0.015f, 0.15f, 0.015f };
    addBox(mesh, shaftLo, shaftHi);
    for (int i : mesh.indices)
        m.arrow.insert(m.arrow.end(), mesh.vertices.begin() + i * 6, mesh.vertices.begin() + i * 6 + 6);
    // head: four sides from the base square at y = -0.05 to the tip at y = -0.15
    const float tip[3] = { 0, -0.15f, 0 }, b = 0.07f, base[4][2] = { { -b, -b }, { b, -b }, { b, b }, { -b, b } };
    for (int s = 0; s < 4; s++) {
        const float* p = base[s];
        const float* q = base[(s + 1) % 4];
        float n[3] = { p[0] + q[0], -b, p[1] + q[1] };
        float len = std::sqrt(n[0] * n[0] + n[1] * n[1] + n[2] * n[2]);
        float corners[3][3] = { { p[0], -0.05f, p[1] }, { tip[0], tip[1], tip[2] }, { q[0], -0.05f, q[1] } };
        for (auto& c : corners)
            m.arrow.insert(m.arrow.end(), { c[0], c[1], c[2], n[0] / len, n[1] / len, n[2] / len });
    }
}

void countInnerCells(Manager& m)
{
    int size = boxSize(m);
    std::vector<char> wall((size_t)size * size * size, 0);
    for (const Object& o : m.objects) {
        if (o.type != Wall)
            continue;
        for (int x = std::max(o.min[0], 0); x < std::min(o.max[0], size); x++)
            for (int y = std::max(o.min[1], 0); y < std::min(o.max[1], size); y++)
                for (int z = std::max(o.min[2], 0); z < std::min(o.max[2], size); z++)
                    wall[((size_t)x * size + y) * size + z] = 1;
    }
    m.innerCells = (long)wall.size() - (long)std::count(wall.begin(), wall.end(), 1);
}

void computeStep(Manager& m)
{
    if (m.paused)
        return;
    m.steps++;
    float limit = m.innerCells / 2.0f, inflow = 0.0f;
    for (const Object& o : m.objects)
        if (o.type == Infusion)
            inflow += o.params[0];
    float before = m.fluid;
    m.fluid = std::min(m.fluid + inflow, std::max(limit, m.fluid));
    // A sink takes fluid unless gravity pulls the fluid away along the direction the sink faces.
    for (const Object& o : m.objects) {
        if (o.type != Sink || o.dir >= DirectionNone)
            continue;
        float along = m.g[o.dir / 2] * ((o.dir % 2) ? 1.0f : -1.0f);
        if (along <= 0.0f)
            m.fluid -= m.fluid * DrainShare;
    }
    if (m.fluid != before)
        m.fluidChanged = true;
}

void removeFluid(Manager& m)
{
    m.fluid = 0.0f;
    m.fluidChanged = true;
}

void changed(Manager& m)
{
    m.designUpdate = true;
}

Object* object(Manager* m, int i)
{
    return (m && i >= 0 && i < (int)m->objects.size()) ? &m->objects[i] : nullptr;
}

// Shifts (grow == false) or grows the max corner of (grow == true) an object along the given axes by a
// movement in box units, keeping it inside the box and at least one cell thick.
void shift(Manager* m, int i, const float* w, const bool* axes, bool grow)
{
    Object* o = object(m, i);
    if (!o)
        return;
    int size = boxSize(*m);
    for (int a = 0; a < 3; a++) {
        if (!axes[a])
            continue;
        int d = (int)std::lround(w[a] * size);
        if (grow) {
            o->max[a] = std::min(std::max(o->max[a] + d, o->min[a] + 1), size);
        }
        else {
            d = std::min(std::max(d, -o->min[a]), size - o->max[a]);
            o->min[a] += d;
            o->max[a] += d;
        }
    }
    changed(*m);
}

// Turns an object by a quarter about an axis through its centre (the sign of d gives the sense): the
// extents of the two other axes are swapped and the direction it faces turns with it.
void rotate(Manager* m, int i, int axis, float d)
{
    Object* o = object(m, i);
    if (!o || d == 0.0f)
        return;
    int p = (axis + 1) % 3, q = (axis + 2) % 3;
    int centre2[3], extent[3];
    for (int a = 0; a < 3; a++) {
        centre2[a] = o->min[a] + o->max[a];
        extent[a] = o->max[a] - o->min[a];
    }
    std::swap(extent[p], extent[q]);
    for (int a : { p, q }) {
        o->min[a] = (centre2[a] - extent[a]) / 2;
        o->max[a] = o->min[a] + extent[a];
    }
    if (o->dir < DirectionNone && o->dir / 2 != axis) {
        // a quarter turn forwards takes p to q and q to -p; backwards p to -q and q to p
        int sign = (o->dir % 2) ? 1 : -1;
        bool fromP = (o->dir / 2 == p);
        sign = (fromP == (d > 0.0f)) ? sign : -sign;
        o->dir = (fromP ? q : p) * 2 + (sign > 0 ? 1 : 0);
    }
    changed(*m);
}

} // namespace

#define LOCKED std::lock_guard<std::mutex> lock(gMutex); Manager* m = gManager

extern "C" {

void c_utworzGlownyManager()
{
    std::lock_guard<std::mutex> lock(gMutex);
    delete gManager;
    gManager = new Manager();
    gManager->engine[ComputeThreads] = (float)std::max(1u, std::thread::hardware_concurrency());
    buildArrow(*gManager);
    countInnerCells(*gManager);
}

void c_usunGlownyManager() { std::lock_guard<std::mutex> lock(gMutex); delete gManager; gManager = nullptr; }
void c_pause() { LOCKED; if (m) m->paused = true; }
void c_resume() { LOCKED; if (m) m->paused = false; }
void c_doComputeSteps() { LOCKED; if (m) computeStep(*m); }
void c_runMainComputeLoop() { LOCKED; if (m) computeStep(*m); }

int c_przygotujDoRenderowania()
{
    LOCKED;
    if (!m || !m->fluidChanged)
        return 0;
    buildFluidMesh(*m);
    m->fluidChanged = false;
    m->fluidHeld = true;
    return 1;
}

int c_daneDoRenderPrzekazane()
{
    LOCKED;
    if (!m || !m->fluidHeld)
        return 0;
    m->fluidHeld = false;
    return 1;
}
int c_dajIloscWierzcholkowZewnCieczy() { LOCKED; return m ? (int)m->fluidMesh.vertices.size() / 6 : 0; }
void* c_dajBuforWierzcholkowZewnCieczy() { LOCKED; return (m && !m->fluidMesh.vertices.empty()) ? m->fluidMesh.vertices.data() : nullptr; }
int c_dajIloscIndeksowTrojkatowZewnCieczy() { LOCKED; return m ? (int)m->fluidMesh.indices.size() : 0; }
void* c_dajBuforIndeksowTrojkatowZewnCieczy() { LOCKED; return (m && !m->fluidMesh.indices.empty()) ? m->fluidMesh.indices.data() : nullptr; }

void c_setG(float x, float y, float z)
{
    LOCKED;
    if (!m || (m->g[0] == x && m->g[1] == y && m->g[2] == z))
        return;
    m->g[0] = x, m->g[1] = y, m->g[2] = z;
    m->fluidChanged = true;
}

void* c_getGravityArrowVertexBuf() { LOCKED; return m ? m->arrow.data() : nullptr; }
int c_getGravityArrowVertexCount() { LOCKED; return m ? (int)m->arrow.size() / 6 : 0; }
void* c_getGravityArrowAABB() { LOCKED; return m ? m->arrowAABB : nullptr; }

int c_dajIloscTerenow() { LOCKED; return m ? TypeCount : 0; }

int c_dajIloscObiektowTerenu(int terrain)
{
    LOCKED;
    if (!m || terrain < 0 || terrain >= TypeCount)
        return 0;
    if (terrain == 0)
        return 1;
    return (int)std::count_if(m->objects.begin(), m->objects.end(), [terrain](const Object& o) { return o.type == terrain; });
}

int c_dajIloscWierzcholkowTerenu(int terrain, int j) { LOCKED; Mesh mesh; return (m && terrainMesh(*m, terrain, j, mesh)) ? (int)mesh.vertices.size() / 6 : 0; }
int c_dajIloscIndeksowTrojkatowTerenu(int terrain, int j) { LOCKED; Mesh mesh; return (m && terrainMesh(*m, terrain, j, mesh)) ? (int)mesh.indices.size() : 0; }

void c_wypelnijVertexBufTerenu(int terrain, int j, void* pv, int stride, int maxVertCount)
{
    LOCKED;
    Mesh mesh;
    if (!m || !pv || !terrainMesh(*m, terrain, j, mesh))
        return;
    int count = std::min((int)mesh.vertices.size() / 6, maxVertCount);
    size_t bytes = std::min((size_t)std::max(stride, 0), 6 * sizeof(float));
    for (int i = 0; i < count; i++)
        std::memcpy((char*)pv + (size_t)i * stride, &mesh.vertices[i * 6], bytes);
}

void c_wypelnijIndexBufTerenu(int terrain, int j, void* pi, int maxIndexCount)
{
    LOCKED;
    Mesh mesh;
    if (!m || !pi || !terrainMesh(*m, terrain, j, mesh))
        return;
    int count = std::min((int)mesh.indices.size(), maxIndexCount);
    std::memcpy(pi, mesh.indices.data(), std::max(count, 0) * sizeof(int));
}

float c_dajCentrumX() { return 0.5f; }
float c_dajCentrumY() { return 0.5f; }
float c_dajCentrumZ() { return 0.5f; }

float c_getGeneralParameter(int i) { LOCKED; return (m && i >= 0 && i < GeneralCount) ? m->general[i] : 0.0f; }

void c_setGeneralParameter(int i, float val)
{
    LOCKED;
    if (!m || i < 0 || i >= GeneralCount)
        return;
    m->general[i] = val;
    if (i == FluidBoxSizeInd) {
        removeFluid(*m);
        countInnerCells(*m);
        changed(*m);
    }
}

float c_getEngineParameter(int i) { LOCKED; return (m && i >= 0 && i < EngineCount) ? m->engine[i] : 0.0f; }

float c_setEngineParameter(int i, float val)
{
    LOCKED;
    if (!m || i < 0 || i >= EngineCount)
        return 0.0f;
    return m->engine[i] = val;
}

void c_setDesignMode(int designMode) { LOCKED; if (m) m->general[DesignMode] = (float)designMode, changed(*m); }
int c_designUpdateAvailable() { LOCKED; return (m && m->designUpdate) ? 1 : 0; }
void c_changesReflected() { LOCKED; if (m) m->designUpdate = false; }

void c_resizeXZ_object(int i, float wx, float wy, float wz) { LOCKED; float w[3] = { wx, wy, wz }; bool axes[3] = { true, false, true }; shift(m, i, w, axes, true); }
void c_resizeY_object(int i, float wx, float wy, float wz) { LOCKED; float w[3] = { wx, wy, wz }; bool axes[3] = { false, true, false }; shift(m, i, w, axes, true); }
void c_moveXZ_object(int i, float wx, float wy, float wz) { LOCKED; float w[3] = { wx, wy, wz }; bool axes[3] = { true, false, true }; shift(m, i, w, axes, false); }
void c_moveY_object(int i, float wx, float wy, float wz) { LOCKED; float w[3] = { wx, wy, wz }; bool axes[3] = { false, true, false }; shift(m, i, w, axes, false); }
void c_rotateX_object(int i, float d, float, float, float) { LOCKED; rotate(m, i, 0, d); }
void c_rotateY_object(int i, float d, float, float, float) { LOCKED; rotate(m, i, 1, d); }
void c_rotateZ_object(int i, float d, float, float, float) { LOCKED; rotate(m, i, 2, d); }

int c_createCompleteObject(int type, int minX, int minY, int minZ, int maxX, int maxY, int maxZ, int dir, float par1)
{
    LOCKED;
    if (!m)
        return -1;
    Object o = { type, { minX, minY, minZ }, { maxX, maxY, maxZ }, dir, { par1, 0, 0, 0 } };
    m->objects.push_back(o);
    changed(*m);
    return (int)m->objects.size() - 1;
}

void c_createObject(int type)
{
    LOCKED;
    if (!m)
        return;
    int size = boxSize(*m), lo = size * 3 / 8, hi = size * 5 / 8;
    Object o = { type, { lo, lo, lo }, { hi, hi, hi }, type == Wall ? DirectionNone : 3, { type == Infusion ? 16.0f : 0.0f, 0, 0, 0 } };
    m->objects.push_back(o);
    changed(*m);
}

void c_deleteObject(int i) { LOCKED; if (object(m, i)) m->objects.erase(m->objects.begin() + i), changed(*m); }
int c_getObjectUniqueIndex(int terrain, int j) { LOCKED; return m ? objectOfTerrain(*m, terrain, j) : -1; }
int c_getObjectsCount() { LOCKED; return m ? (int)m->objects.size() : 0; }
int c_getObjectType(int i) { LOCKED; Object* o = object(m, i); return o ? o->type : 0; }
int c_getObjectMin(int i, int member) { LOCKED; Object* o = object(m, i); return (o && member >= 0 && member < 3) ? o->min[member] : 0; }
int c_getObjectMax(int i, int member) { LOCKED; Object* o = object(m, i); return (o && member >= 0 && member < 3) ? o->max[member] : 0; }
int c_getObjectDir(int i) { LOCKED; Object* o = object(m, i); return o ? o->dir : DirectionNone; }
float c_getObjectParam(int i, int p) { LOCKED; Object* o = object(m, i); return (o && p >= 0 && p < ParamCount) ? o->params[p] : 0.0f; }
void c_setObjectParam(int i, int p, float val) { LOCKED; Object* o = object(m, i); if (o && p >= 0 && p < ParamCount) o->params[p] = val, changed(*m); }

void c_removeAllObjectsAndFluid()
{
    LOCKED;
    if (!m)
        return;
    m->objects.clear();
    removeFluid(*m);
    changed(*m);
}

void c_removeFluid() { LOCKED; if (m) removeFluid(*m); }
void c_countInnerCells() { LOCKED; if (m) countInnerCells(*m); }
int c_getFluidBoxSizeX() { LOCKED; return m ? boxSize(*m) : 0; }
int c_getFluidBoxSizeY() { LOCKED; return m ? boxSize(*m) : 0; }
int c_getFluidBoxSizeZ() { LOCKED; return m ? boxSize(*m) : 0; }

} // extern "C"
