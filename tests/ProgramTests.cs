using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Rendalor.Tests
{
    [Collection("1 program")]
    public class ProgramTests
    {
        [Fact]
        public void ProgramStartsTheServiceAndRunsEachLine()
        {
            var bitmap = new ESL_Com.SendService().GetBase64FromBit(ServerTests.Checkers(16, 16));
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "caticeprovider.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var program = Process.Start(start))
            {
                program.ErrorDataReceived += (s, e) => { };
                program.BeginErrorReadLine();
                program.StandardInput.WriteLine("IsOnLine 01");
                program.StandardInput.WriteLine("NoSuchMethod");
                program.StandardInput.WriteLine("SendTags_T10 {\"P1/A00001\":{\"Bitmap\":\"" + bitmap + "\"}}");
                program.StandardInput.WriteLine("GetAllTagResult");
                program.StandardInput.Close();
                var output = program.StandardOutput.ReadToEnd();
                Assert.True(program.WaitForExit(30000));

                var failed = "{\"P1/A00001\":{\"status\":\"Failed\",\"battery\":0,\"signal\":-255}}";
                Assert.Equal(new[]
                {
                    "True", "False", "'SendService' object has no attribute 'NoSuchMethod'",
                    failed, "{\"result\":\"Ok\"}", failed
                }, output.Trim().Split('\n'));
            }
        }
    }
}
