// Stand-in for the QR-code webcam decoder: hands each camera frame to ZXing.Net and keeps the last code found.
using System.Collections;
using UnityEngine;
using ZXing;

public class WebCamDecoder : MonoBehaviour
{
    public class DecodeResult
    {
        public bool Success;
        public string Text;
    }

    readonly BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
    WebCamTexture texture;
    bool decoding;
    float wait;

    public DecodeResult Result { get; private set; } = new DecodeResult();

    public IEnumerator StartDecoding(WebCamTexture texture)
    {
        this.texture = texture;
        decoding = true;
        yield break;
    }

    public void StopDecoding() { decoding = false; }

    public void ResetDecoder() { Result = new DecodeResult(); }

    void Update()
    {
        // A frame takes tens of milliseconds to decode, so only two a second are tried.
        if (!decoding || texture == null || (wait -= Time.deltaTime) > 0) return;
        wait = 0.5f;
        Color32[] pixels = texture.GetPixels32();
        if (pixels.Length == 0) return;
        byte[] bytes = new byte[pixels.Length * 4];
        for (int i = 0; i < pixels.Length; i++)
        {
            bytes[i * 4] = pixels[i].r;
            bytes[i * 4 + 1] = pixels[i].g;
            bytes[i * 4 + 2] = pixels[i].b;
            bytes[i * 4 + 3] = pixels[i].a;
        }
        ZXing.Result found = reader.Decode(new RGBLuminanceSource(bytes, texture.width, texture.height, RGBLuminanceSource.BitmapFormat.RGBA32));
        if (found != null) Result = new DecodeResult { Success = true, Text = found.Text };
    }
}
