global using Microsoft.Extensions.Logging;
global using Dalnonix.Cms.Forms.Core.Content.Models;
