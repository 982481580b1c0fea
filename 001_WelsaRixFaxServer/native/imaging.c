/*
 * WelsaRix.Imaging: the native imaging helpers that FaxImagePrint and FaxCoverPage import.
 * Convert24bppTo1bpp and ConvertBytesToRle are real implementations.
 * CreateCoverPage is a plain stand-in for the cover page renderer: it does not draw the text or
 * the image, it writes a valid blank one-page fax TIFF (1728 x 2200 pixels, 204 x 196 dpi,
 * 1 bit, uncompressed) to the output file.
 */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <stdlib.h>

#define DITHER_IMAGE 0x1000
#define INVERT_IMAGE 0x2000

/*
 * 24-bit BGR rows to 1-bit rows, most significant bit first. The low byte of flags is the
 * contrast in percent (0 means 50): a pixel whose luminance is below that share of full
 * brightness is dark. A dark pixel gives bit 0 (index 0 is black in a 1-bit palette), or bit 1
 * with INVERT_IMAGE (printer dots). DITHER_IMAGE applies a 4x4 ordered dither around the level.
 */
void Convert24bppTo1bpp(const uint8_t *src, int srcStride, uint8_t *dst, int dstStride,
                        int width, int height, int flags)
{
    static const int bayer[4][4] = {{0, 8, 2, 10}, {12, 4, 14, 6}, {3, 11, 1, 9}, {15, 7, 13, 5}};
    int contrast = flags & 0xff;
    int invert = (flags & INVERT_IMAGE) != 0;
    int dither = (flags & DITHER_IMAGE) != 0;
    if (contrast <= 0 || contrast > 100)
        contrast = 50;
    int level = contrast * 255 / 100;
    for (int y = 0; y < height; y++) {
        const uint8_t *s = src + (long)y * srcStride;
        uint8_t *d = dst + (long)y * dstStride;
        memset(d, 0, (width + 7) / 8);
        for (int x = 0; x < width; x++) {
            int lum = (s[3 * x + 2] * 299 + s[3 * x + 1] * 587 + s[3 * x] * 114) / 1000;
            int t = dither ? level + (bayer[y & 3][x & 3] - 8) * 8 : level;
            int dark = lum < t;
            if (dark == invert)
                d[x >> 3] |= (uint8_t)(0x80 >> (x & 7));
        }
    }
}

/*
 * PackBits (TIFF compression 32773, PCL raster mode 2) of one row of width bytes.
 * Returns the number of bytes written to dst (at most width + width / 128 + 1).
 */
int ConvertBytesToRle(const uint8_t *src, int width, uint8_t *dst)
{
    int i = 0, o = 0;
    while (i < width) {
        int run = 1;
        while (i + run < width && run < 128 && src[i + run] == src[i])
            run++;
        if (run > 1) {
            dst[o++] = (uint8_t)(257 - run);
            dst[o++] = src[i];
            i += run;
            continue;
        }
        int lit = 1;
        while (i + lit < width && lit < 128 &&
               !(i + lit + 1 < width && src[i + lit] == src[i + lit + 1]))
            lit++;
        dst[o++] = (uint8_t)(lit - 1);
        memcpy(dst + o, src + i, lit);
        o += lit;
        i += lit;
    }
    return o;
}

static void put16(FILE *f, unsigned v) { fputc(v & 255, f); fputc(v >> 8 & 255, f); }
static void put32(FILE *f, unsigned v) { put16(f, v & 0xffff); put16(f, v >> 16); }
static void entry(FILE *f, unsigned tag, unsigned type, unsigned count, unsigned value)
{
    put16(f, tag); put16(f, type); put32(f, count);
    if (type == 3 && count == 1) { put16(f, value); put16(f, 0); } else put32(f, value);
}

/* Stand-in: returns 1 after writing a blank fax page, 0 if the text file cannot be read. */
int CreateCoverPage(const char *textFile, const char *imageFile, const char *fontName,
                    int pointSize, int textOffset, const char *outputFile)
{
    const unsigned w = 1728, h = 2200, rowBytes = w / 8;
    FILE *t = fopen(textFile, "rb");
    if (!t)
        return 0;
    fclose(t);
    FILE *f = fopen(outputFile, "wb");
    if (!f)
        return 0;
    const unsigned n = 12, ifd = 8, xres = ifd + 2 + n * 12 + 4, yres = xres + 8, data = yres + 8;
    fputs("II", f); put16(f, 42); put32(f, ifd);
    put16(f, n);
    entry(f, 256, 3, 1, w);            /* ImageWidth */
    entry(f, 257, 3, 1, h);            /* ImageLength */
    entry(f, 258, 3, 1, 1);            /* BitsPerSample */
    entry(f, 259, 3, 1, 1);            /* Compression: none */
    entry(f, 262, 3, 1, 0);            /* Photometric: min-is-white */
    entry(f, 273, 4, 1, data);         /* StripOffsets */
    entry(f, 277, 3, 1, 1);            /* SamplesPerPixel */
    entry(f, 278, 3, 1, h);            /* RowsPerStrip */
    entry(f, 279, 4, 1, rowBytes * h); /* StripByteCounts */
    entry(f, 282, 5, 1, xres);         /* XResolution */
    entry(f, 283, 5, 1, yres);         /* YResolution */
    entry(f, 296, 3, 1, 2);            /* ResolutionUnit: inch */
    put32(f, 0);
    put32(f, 204); put32(f, 1);
    put32(f, 196); put32(f, 1);
    uint8_t *row = calloc(rowBytes, 1);
    for (unsigned y = 0; y < h; y++)
        fwrite(row, 1, rowBytes, f);
    free(row);
    return fclose(f) == 0 ? 1 : 0;
}
