/*
 * Stand-in for the vendor's native calibration library (CalibrationV20), which the 008 forms
 * call through DllImport. It is not available here, so this small replacement does the
 * computation itself from the raw file and control block it is given:
 *   OBC  - black level per Bayer channel (R, Gr, Gb, B), zones weighted by the 3x3 table;
 *   LSC  - radial gains per R, G, B from the centre of a flat-field frame, 32 entries;
 *   ALSC - gain of each grid node to the centre node, 1024 = 1.0, planes R, G, B.
 * A raw file is headerless: 16-bit little-endian samples, row-major, W x H. The result table is
 * kept in the handle as the calibration data (GetDataSize / GetDataBuffer), and written to
 * <raw file>.<item>.data when uDumpCaliData is set.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ITEM_OBC 1
#define ITEM_LSC 3
#define ITEM_ALSC 4

enum { CH_R, CH_GR, CH_GB, CH_B };

#pragma pack(push, 1)
typedef struct {
    uint8_t uChipID, uCfaType, uCfaPrecision, uDumpCaliData, uKeepCaliData, uGainIndex, uAutoAssignValue;
    uint8_t uWeightTable[9];
    uint8_t uDecomp_enable, uDecomp_input_bits, uDecomp_output_bits, pad;
    uint16_t u2ImageWidth, u2ImageHeight, u2ImageClipX, u2ImageClipY, u2ImageClipWidth, u2ImageClipHeight;
    uint16_t u2TargetValue;
    uint16_t u2Decomp[15];
} OBC_PLUGIN_CTRL;

typedef struct {
    uint8_t uChipID, uCfaType, uCfaPrecision, uDumpCaliData, uKeepCaliData, uCTNumber, uTargetId;
    uint8_t uTableSize, uSegmentLength, uIntervalShift, uInOrientation, uAutoSearchCenter;
    uint8_t uDumpLSCResult, uShowDebugInfo, uRatioTableAdvEn;
    uint8_t uDecomp_enable, uDecomp_input_bits, uDecomp_output_bits;
    uint16_t u2ImageWidth, u2ImageHeight, u2ImageClipX, u2ImageClipY, u2ImageClipWidth, u2ImageClipHeight;
    uint16_t u2ColorTemperature, u2InputCenterX, u2InputCenterY, u2RatioThreshold;
    uint16_t u2Decomp[15];
} LSC_PLUGIN_CTRL;

typedef struct {
    uint8_t uChipID, uCfaType, uCfaPrecision, uDumpCaliData, uKeepCaliData, uCTNumber, uTargetId;
    uint8_t uGridX, uGridY, uGridXMax, uGridYMax, uDumpALSCResult, uDeltaMode, uDeltaModeAdvEnable;
    uint8_t uDecomp_enable, uDecomp_input_bits, uDecomp_output_bits, pad;
    uint16_t u2ImageWidth, u2ImageHeight, u2ImageClipX, u2ImageClipY, u2ImageClipWidth, u2ImageClipHeight;
    uint16_t u2ColorTemperature;
    uint16_t u2Decomp[15];
} ALSC_PLUGIN_CTRL;
#pragma pack(pop)

typedef struct {
    int32_t pluginMode;
    uint8_t item;
    int32_t size;
    uint8_t *data;
} HANDLE;

typedef struct {
    int w, h, x0, y0, x1, y1, cfa;
    uint16_t *pix;
} RAW;

/* The OBC table of the last run, for runs with uKeepCaliData. */
static uint16_t g_keptObc[64];

void *DoCalibration_CreateHandle(void)
{
    return calloc(1, sizeof(HANDLE));
}

void DoCalibration_SettingParam(void *handle, int32_t pluginMode)
{
    ((HANDLE *)handle)->pluginMode = pluginMode;
}

void DoCalibration_ReleaseHandle(void *handle)
{
    free(((HANDLE *)handle)->data);
    free(handle);
}

int32_t DoCalibrationGetDataSize(void *handle, uint8_t item, int32_t *size)
{
    HANDLE *h = handle;
    *size = (h->data != NULL && h->item == item) ? h->size : 0;
    return *size > 0 ? 0 : -1;
}

int32_t DoCalibrationGetDataBuffer(void *handle, uint8_t item, int32_t size, uint8_t *buf)
{
    HANDLE *h = handle;
    if (h->data == NULL || h->item != item || size < h->size)
        return -1;
    memcpy(buf, h->data, h->size);
    return 0;
}

/* UTF-16 path to UTF-8. */
static void path_utf8(const uint16_t *wide, char *out, size_t cap)
{
    size_t n = 0;
    for (; *wide && n + 4 < cap; wide++) {
        uint32_t c = *wide;
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

/* Reads the frame; the clip defaults to the whole frame and is kept inside it. */
static int raw_open(const uint16_t *wpath, int w, int h, int clipX, int clipY, int clipW, int clipH, int cfa, RAW *raw, char *path)
{
    FILE *f;
    size_t count = (size_t)w * h, i;
    uint8_t *bytes;
    path_utf8(wpath, path, 1024);
    if (w <= 0 || h <= 0 || (f = fopen(path, "rb")) == NULL)
        return -1;
    raw->pix = calloc(count, sizeof(uint16_t));
    bytes = calloc(count, 2);
    count = fread(bytes, 2, count, f);
    fclose(f);
    for (i = 0; i < count; i++)
        raw->pix[i] = (uint16_t)(bytes[2 * i] | (bytes[2 * i + 1] << 8));
    free(bytes);
    raw->w = w;
    raw->h = h;
    raw->cfa = cfa & 3;
    if (clipW <= 0 || clipH <= 0) {
        clipX = clipY = 0;
        clipW = w;
        clipH = h;
    }
    raw->x0 = clipX < w ? clipX : 0;
    raw->y0 = clipY < h ? clipY : 0;
    raw->x1 = raw->x0 + clipW < w ? raw->x0 + clipW : w;
    raw->y1 = raw->y0 + clipH < h ? raw->y0 + clipH : h;
    return 0;
}

/* Channel at an absolute position: RG, GR, BG, GB as in RAW_PATTERN. */
static int channel(const RAW *raw, int x, int y)
{
    static const int tile[4][4] = {
        { CH_R, CH_GR, CH_GB, CH_B },
        { CH_GR, CH_R, CH_B, CH_GB },
        { CH_B, CH_GB, CH_GR, CH_R },
        { CH_GB, CH_B, CH_R, CH_GR },
    };
    return tile[raw->cfa][(x & 1) + 2 * (y & 1)];
}

/* Mean of each channel (R, Gr, Gb, B) over a rectangle of the frame. */
static void means(const RAW *raw, int x0, int y0, int x1, int y1, double mean[4])
{
    double sum[4] = { 0 };
    long n[4] = { 0 };
    int x, y, c;
    for (y = y0; y < y1; y++)
        for (x = x0; x < x1; x++) {
            c = channel(raw, x, y);
            sum[c] += raw->pix[(size_t)y * raw->w + x];
            n[c]++;
        }
    for (c = 0; c < 4; c++)
        mean[c] = n[c] ? sum[c] / n[c] : 0;
}

static void keep_result(HANDLE *h, uint8_t item, const void *table, int bytes, uint8_t dump, const char *path)
{
    char name[1100];
    FILE *f;
    free(h->data);
    h->data = malloc(bytes);
    memcpy(h->data, table, bytes);
    h->size = bytes;
    h->item = item;
    if (dump) {
        snprintf(name, sizeof name, "%s.%s.data", path, item == ITEM_OBC ? "OBC" : item == ITEM_LSC ? "LSC" : "ALSC");
        if ((f = fopen(name, "wb")) != NULL) {
            fwrite(table, 1, bytes, f);
            fclose(f);
        }
    }
}

int32_t DoCalibrationOBC(void *handle, const OBC_PLUGIN_CTRL *ctrl, const uint16_t *wpath, uint16_t out[64])
{
    RAW raw;
    char path[1024];
    double level[4] = { 0 }, zone[4], weightSum = 0;
    int zx, zy, c, col, weight;
    if (raw_open(wpath, ctrl->u2ImageWidth, ctrl->u2ImageHeight, ctrl->u2ImageClipX, ctrl->u2ImageClipY,
                 ctrl->u2ImageClipWidth, ctrl->u2ImageClipHeight, ctrl->uCfaType, &raw, path) != 0)
        return -1;
    /* The clip is split into 3 x 3 zones; each zone's mean counts with its weight (all equal
       when every weight is 0). */
    for (zy = 0; zy < 3; zy++)
        for (zx = 0; zx < 3; zx++) {
            weight = ctrl->uWeightTable[3 * zy + zx];
            means(&raw, raw.x0 + (raw.x1 - raw.x0) * zx / 3, raw.y0 + (raw.y1 - raw.y0) * zy / 3,
                  raw.x0 + (raw.x1 - raw.x0) * (zx + 1) / 3, raw.y0 + (raw.y1 - raw.y0) * (zy + 1) / 3, zone);
            for (c = 0; c < 4; c++)
                level[c] += zone[c] * weight;
            weightSum += weight;
        }
    if (weightSum == 0) {
        means(&raw, raw.x0, raw.y0, raw.x1, raw.y1, level);
        weightSum = 1;
    }
    if (ctrl->uKeepCaliData)
        memcpy(out, g_keptObc, sizeof g_keptObc);
    for (c = 0; c < 4; c++) {
        /* The table holds the black level above the target pedestal. */
        double value = level[c] / weightSum - ctrl->u2TargetValue;
        uint16_t black = (uint16_t)(value > 0 ? value + 0.5 : 0);
        for (col = 0; col < 16; col++)
            if (ctrl->uAutoAssignValue || col == (ctrl->uGainIndex & 15))
                out[16 * c + col] = black;
    }
    memcpy(g_keptObc, out, sizeof g_keptObc);
    keep_result(handle, ITEM_OBC, out, 64 * sizeof(uint16_t), ctrl->uDumpCaliData, path);
    free(raw.pix);
    return 0;
}

/* Ratio table value (percent) at a relative radius 0..1, from 9 points centre to corner. */
static double ratio_at(const uint8_t *ratio, int plane, double t)
{
    double p = t * 8;
    int i = (int)p;
    if (i >= 8)
        return ratio[9 * plane + 8];
    return ratio[9 * plane + i] + (ratio[9 * plane + i + 1] - ratio[9 * plane + i]) * (p - i);
}

int32_t DoCalibrationLSC(void *handle, const LSC_PLUGIN_CTRL *ctrl, const uint16_t *wpath, const uint8_t ratio[27],
                         uint8_t *outShift, uint16_t *outCx, uint16_t *outCy, const uint16_t obc[4], uint16_t out[96])
{
    RAW raw;
    char path[1024];
    double sum[3][32] = { { 0 } }, level[3][32], maxRadius, best = -1, v;
    long n[3][32] = { { 0 } };
    int x, y, c, plane, i, bin, shift, cx, cy, unity, top;
    if (raw_open(wpath, ctrl->u2ImageWidth, ctrl->u2ImageHeight, ctrl->u2ImageClipX, ctrl->u2ImageClipY,
                 ctrl->u2ImageClipWidth, ctrl->u2ImageClipHeight, ctrl->uCfaType, &raw, path) != 0)
        return -1;
    cx = ctrl->u2InputCenterX;
    cy = ctrl->u2InputCenterY;
    if (ctrl->uAutoSearchCenter) {
        /* The brightest 2x2 Bayer tile's neighbourhood (16 x 16) is the optical centre. */
        for (y = raw.y0; y + 16 <= raw.y1; y += 2)
            for (x = raw.x0; x + 16 <= raw.x1; x += 2) {
                double m[4];
                means(&raw, x, y, x + 16, y + 16, m);
                v = m[CH_GR] + m[CH_GB];
                if (v > best) {
                    best = v;
                    cx = x + 8;
                    cy = y + 8;
                }
            }
    }
    maxRadius = 0;
    for (i = 0; i < 4; i++) {
        double dx = (i & 1 ? raw.x1 : raw.x0) - cx, dy = (i & 2 ? raw.y1 : raw.y0) - cy;
        if (sqrt(dx * dx + dy * dy) > maxRadius)
            maxRadius = sqrt(dx * dx + dy * dy);
    }
    /* Entry i lies at radius i << shift; the shift is the smallest that reaches the corner. */
    shift = ctrl->uIntervalShift;
    while (ctrl->uIntervalShift == 0 && (31 << shift) < maxRadius)
        shift++;
    for (y = raw.y0; y < raw.y1; y++)
        for (x = raw.x0; x < raw.x1; x++) {
            c = channel(&raw, x, y);
            plane = c == CH_R ? 0 : c == CH_B ? 2 : 1;
            bin = (int)(sqrt((double)(x - cx) * (x - cx) + (double)(y - cy) * (y - cy)) / (1 << shift) + 0.5);
            if (bin > 31)
                bin = 31;
            v = (double)raw.pix[(size_t)y * raw.w + x] - (c == CH_R ? obc[0] : c == CH_GR ? obc[1] : c == CH_GB ? obc[2] : obc[3]);
            sum[plane][bin] += v > 0 ? v : 0;
            n[plane][bin]++;
        }
    /* Gains are stored 0..255 for I2 and I3 (unity 64) and 0..1023 for later chips (unity 256). */
    top = ctrl->uChipID <= 1 ? 255 : 1023;
    unity = (top + 1) / 4;
    for (plane = 0; plane < 3; plane++) {
        /* An empty ring takes the level of the nearest ring inside it, or of the first ring
           with samples. */
        for (i = 0; i < 32; i++)
            level[plane][i] = n[plane][i] ? sum[plane][i] / n[plane][i] : (i ? level[plane][i - 1] : -1);
        for (i = 31; i >= 0; i--)
            if (level[plane][i] < 0)
                level[plane][i] = i < 31 ? level[plane][i + 1] : 0;
        for (i = 0; i < 32; i++) {
            double gain = level[plane][i] > 0 ? level[plane][0] / level[plane][i] : 1;
            if (ctrl->uRatioTableAdvEn)
                gain = 1 + (gain - 1) * ratio_at(ratio, plane, (double)(i << shift) / (maxRadius > 0 ? maxRadius : 1)) / 100;
            v = gain * unity + 0.5;
            out[32 * plane + i] = (uint16_t)(v > top ? top : v < 0 ? 0 : v);
        }
    }
    *outShift = (uint8_t)shift;
    *outCx = (uint16_t)cx;
    *outCy = (uint16_t)cy;
    keep_result(handle, ITEM_LSC, out, 96 * sizeof(uint16_t), ctrl->uDumpCaliData, path);
    free(raw.pix);
    return 0;
}

/* Grid node positions: uniform, or spaced by the delta LUT when it is enabled. */
static void node_positions(int count, int from, int to, const uint8_t *delta, int useDelta, double *pos)
{
    double total = 0, run = 0;
    int i;
    for (i = 0; useDelta && i < count - 1; i++)
        total += delta[i];
    for (i = 0; i < count; i++) {
        if (i > 0)
            run += (useDelta && total > 0) ? delta[i - 1] : 1;
        pos[i] = from + (to - from - 1) * run / ((useDelta && total > 0) ? total : (count > 1 ? count - 1 : 1));
    }
}

int32_t DoCalibrationALSC(void *handle, const ALSC_PLUGIN_CTRL *ctrl, const uint16_t *wpath, const uint8_t ratio[27],
                          const uint8_t *dx, const uint8_t *dy, const uint16_t obc[4], uint16_t *out)
{
    RAW raw;
    char path[1024];
    int gx = ctrl->uGridX, gy = ctrl->uGridY, stride = ctrl->uGridXMax, planeSize = ctrl->uGridXMax * ctrl->uGridYMax;
    int i, j, plane, useDelta = ctrl->uDeltaModeAdvEnable;
    double *px, *py, *level, centre[3], m[4], v, hx, hy;
    if (gx < 2 || gy < 2 || gx > ctrl->uGridXMax || gy > ctrl->uGridYMax)
        return -1;
    if (raw_open(wpath, ctrl->u2ImageWidth, ctrl->u2ImageHeight, ctrl->u2ImageClipX, ctrl->u2ImageClipY,
                 ctrl->u2ImageClipWidth, ctrl->u2ImageClipHeight, ctrl->uCfaType, &raw, path) != 0)
        return -1;
    px = malloc(gx * sizeof(double));
    py = malloc(gy * sizeof(double));
    level = malloc(3 * gx * gy * sizeof(double));
    node_positions(gx, raw.x0, raw.x1, dx, useDelta, px);
    node_positions(gy, raw.y0, raw.y1, dy, useDelta, py);
    /* Each node is the mean of a window of about half the mean spacing around it. */
    hx = (raw.x1 - raw.x0) / (2.0 * (gx - 1)) + 1;
    hy = (raw.y1 - raw.y0) / (2.0 * (gy - 1)) + 1;
    for (j = 0; j < gy; j++)
        for (i = 0; i < gx; i++) {
            int x0 = (int)(px[i] - hx), y0 = (int)(py[j] - hy), x1 = (int)(px[i] + hx) + 1, y1 = (int)(py[j] + hy) + 1;
            means(&raw, x0 < raw.x0 ? raw.x0 : x0, y0 < raw.y0 ? raw.y0 : y0, x1 > raw.x1 ? raw.x1 : x1, y1 > raw.y1 ? raw.y1 : y1, m);
            level[(0 * gy + j) * gx + i] = m[CH_R] - obc[0];
            level[(1 * gy + j) * gx + i] = (m[CH_GR] - obc[1] + m[CH_GB] - obc[2]) / 2;
            level[(2 * gy + j) * gx + i] = m[CH_B] - obc[3];
        }
    memset(out, 0, 3 * planeSize * sizeof(uint16_t));
    for (plane = 0; plane < 3; plane++) {
        centre[plane] = level[(plane * gy + gy / 2) * gx + gx / 2];
        for (j = 0; j < gy; j++)
            for (i = 0; i < gx; i++) {
                double l = level[(plane * gy + j) * gx + i];
                v = l > 0 ? 1024 * centre[plane] / l + 0.5 : 8191;
                out[plane * planeSize + j * stride + i] = (uint16_t)(v > 8191 ? 8191 : v < 0 ? 0 : v);
            }
    }
    keep_result(handle, ITEM_ALSC, out, 3 * planeSize * sizeof(uint16_t), ctrl->uDumpCaliData, path);
    free(px);
    free(py);
    free(level);
    free(raw.pix);
    return 0;
}
