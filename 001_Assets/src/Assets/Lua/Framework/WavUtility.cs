/*
 * Decodes uncompressed PCM WAV bytes into a Unity AudioClip. It checks the RIFF/WAVE header, then
 * walks the chunks to read the format, channel count, sample rate and bit depth from fmt. When it
 * meets the data chunk, it converts the samples to floats from -1 up to just below 1. Any case it
 * cannot read logs a warning and returns null.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class WavUtility
{
    public static AudioClip ToAudioClip(string filePath)
    {
        if (!File.Exists(filePath))
        {
            Debug.LogWarningFormat("WavUtility: no file at {0}", filePath);
            return null;
        }
        return ToAudioClip(File.ReadAllBytes(filePath), Path.GetFileNameWithoutExtension(filePath));
    }

    public static AudioClip ToAudioClip(byte[] fileBytes, string name)
    {
        // The check needs at least the 12-byte RIFF header: the tag, a size, and the WAVE form
        // type.
        if (fileBytes == null || fileBytes.Length < 12 || Encoding.ASCII.GetString(fileBytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(fileBytes, 8, 4) != "WAVE")
        {
            Debug.LogWarningFormat("WavUtility: {0} is not a wav file", name);
            return null;
        }
        int channels = 0;
        int frequency = 0;
        int bitDepth = 0;
        int format = 0;
        int pos = 12;
        // Each chunk is a 4-byte id and a 4-byte little-endian size, followed by its body. fmt
        // must come before data, because data is decoded as soon as it is met.
        while (pos + 8 <= fileBytes.Length)
        {
            string chunk = Encoding.ASCII.GetString(fileBytes, pos, 4);
            int size = BitConverter.ToInt32(fileBytes, pos + 4);
            int body = pos + 8;
            // A negative or overlong size is clamped to the bytes left, so a truncated file still
            // decodes whatever data it has.
            if (size < 0 || body + size > fileBytes.Length)
            {
                size = fileBytes.Length - body;
            }
            if (chunk == "fmt " && size >= 16)
            {
                // Format tag 1 is integer PCM. The bit depth sits at offset 14 of the fmt body.
                format = BitConverter.ToInt16(fileBytes, body);
                channels = BitConverter.ToInt16(fileBytes, body + 2);
                frequency = BitConverter.ToInt32(fileBytes, body + 4);
                bitDepth = BitConverter.ToInt16(fileBytes, body + 14);
            }
            else if (chunk == "data")
            {
                if (format != 1 || channels <= 0)
                {
                    Debug.LogWarningFormat("WavUtility: {0} is not PCM", name);
                    return null;
                }
                float[] data = ToSamples(fileBytes, body, size, bitDepth);
                if (data == null)
                {
                    Debug.LogWarningFormat("WavUtility: {0} has {1} bits per sample", name, bitDepth);
                    return null;
                }
                // Samples are interleaved, so the clip length is samples divided by channels. For
                // example, 88200 stereo samples give 44100 frames, which is one second at 44100
                // Hz.
                AudioClip clip = AudioClip.Create(name, data.Length / channels, channels, frequency, false);
                clip.SetData(data, 0);
                return clip;
            }
            // Chunk bodies are padded to an even size. A 7-byte body is followed by one pad byte,
            // so the next chunk starts 16 bytes after this one's start.
            pos = body + size + (size & 1);
        }
        Debug.LogWarningFormat("WavUtility: {0} has no data", name);
        return null;
    }

    static float[] ToSamples(byte[] bytes, int offset, int size, int bitDepth)
    {
        // Only whole-byte depths from 8 to 32 bits are decoded. Anything else returns null.
        int width = bitDepth / 8;
        if (width < 1 || width > 4 || bitDepth % 8 != 0)
        {
            return null;
        }
        // A trailing partial sample is dropped.
        int count = size / width;
        float[] samples = new float[count];
        for (int i = 0; i < count; i++)
        {
            int at = offset + i * width;
            switch (width)
            {
                case 1:
                    // 8-bit samples are unsigned, with 128 as silence: 0 maps to -1 and 255 to
                    // about 0.992.
                    samples[i] = (bytes[at] - 128) / 128f;
                    break;
                case 2:
                    samples[i] = BitConverter.ToInt16(bytes, at) / 32768f;
                    break;
                case 3:
                    // The 24-bit little-endian value is placed in the top of an int, then an
                    // arithmetic shift right by 8 sign-extends it. For example, bytes 00 00 80
                    // give -8388608, which is -1.0.
                    samples[i] = ((bytes[at] << 8 | bytes[at + 1] << 16 | bytes[at + 2] << 24) >> 8) / 8388608f;
                    break;
                default:
                    // 32-bit data is read as signed integer PCM, not as float samples.
                    samples[i] = BitConverter.ToInt32(bytes, at) / 2147483648f;
                    break;
            }
        }
        return samples;
    }
}
