/*
 * Contract for a plug-in that handles call control messages over HTTP: it takes an
 * HttpRequestMessage and asynchronously returns an HttpResponseMessage.
 */
#nullable enable
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PlugInInterface
{
    public interface ITeamsCallsPlugIn : IPlugIn, IDisposable
    {
        Task<HttpResponseMessage> ProcessCallControlMessage(HttpRequestMessage HttpRequestMessage);
    }
}
