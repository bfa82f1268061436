/*
 * Builds the protobuf file descriptor for im.proto once, in the static constructor, and exposes it
 * through Descriptor. The embedded serialized descriptor is Base64-decoded, linked to the Any
 * well-known type's descriptor, and paired with the C# enum and message types, their parsers and
 * property names. This lets protobuf reflection map each descriptor entry to a C# type. The
 * runtime finishes the static constructor before the Descriptor getter first runs.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Im {

  /// <summary>Holder for reflection information generated from im.proto</summary>
  public static class ImReflection {

    #region Descriptor
    /// <summary>File descriptor for im.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the instance set by the static constructor.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs once before first use of the class; if it throws, later access to the class fails with
    /// a TypeInitializationException.
    /// </summary>
    static ImReflection() {
      // The fragments are joined into one string before decoding, so how the text is split across
      // pieces does not change the bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CghpbS5wcm90bxICSW0aGWdvb2dsZS9wcm90b2J1Zi9hbnkucHJvdG8iKgoM",
            "TG9naW5SZXF1ZXN0Eg0KBXRva2VuGAEgASgJEgsKA3VpZBgCIAEoCSI0Cg1M",
            "b2dpblJlc3BvbnNlEg4KBnJlc3VsdBgBIAEoCBITCgtkZXNjcmlwdGlvbhgC",
            "IAEoCSJWCgtDaGF0UmVxdWVzdBIhCgR0eXBlGAEgASgOMhMuSW0uQ2hhdFJl",
            "cXVlc3RUeXBlEg8KB2NvbnRlbnQYAiABKAwSEwoLcmVjZWl2ZV91aWQYAyAB",
            "KAkiIwoMQ2hhdFJlc3BvbnNlEhMKC2lzX3JlY2VpdmVkGAEgASgIIloKEENo",
            "YXROb3RpZmljYXRpb24SIQoEdHlwZRgBIAEoDjITLkltLkNoYXRSZXF1ZXN0",
            "VHlwZRISCgpzZW5kZXJfdWlkGAIgASgJEg8KB2NvbnRlbnQYAyABKAwi6wEK",
            "EEdhbWVOb3RpZmljYXRpb24SEgoKdGFyZ2V0X3VpZBgBIAEoCRImCgR0eXBl",
            "GAIgASgOMhguSW0uR2FtZU5vdGlmaWNhdGlvblR5cGUSDwoHY29udGVudBgD",
            "IAEoCRISCgpzZW5kZXJfdWlkGAQgASgJEhcKD3NlbmRlcl91c2VybmFtZRgF",
            "IAEoCRIVCg1zZW5kZXJfYXZhdGFyGAYgASgJEhgKEHNlbmRlcl9wZXRfYnJl",
            "ZWQYByABKAUSFwoPc2VuZGVyX3BldF9zdGFyGAggASgFEhMKC3RhcmdldF9z",
            "dGFyGAkgASgFIjYKDUVycm9yUmVzcG9uc2USEAoIZXJyX2NvZGUYASABKAUS",
            "EwoLZXJyX21lc3NhZ2UYAiABKAkiNgoFSW1Nc2cSCgoCaWQYASABKAUSIQoD",
            "bXNnGAIgASgLMhQuZ29vZ2xlLnByb3RvYnVmLkFueSpLCg9DaGF0UmVxdWVz",
            "dFR5cGUSEQoNV29ybGRfTWVzc2FnZRAAEhIKDlBlcnNvbl9NZXNzYWdlEAES",
            "EQoNR3JvdXBfTWVzc2FnZRACKnwKFEdhbWVOb3RpZmljYXRpb25UeXBlEhgK",
            "FFN0YXJfQ2hhbGxlbmdlX1N0YXJ0EAASFgoSU3Rhcl9DaGFsbGVuZ2VfV2lu",
            "EAESFwoTU3Rhcl9DaGFsbGVuZ2VfRmFpbBACEhkKFVN0YXJfRnJpZW5kX0No",
            "YWxsZW5nZRADYgZwcm90bzM="));
      // The dependency array must supply the Any descriptor so references into that file can be
      // resolved. The enum types and message infos are matched to the descriptor's declarations by
      // position, so their order matters. Each property-name array maps that message's fields, in
      // order, to C# properties. The trailing nulls mean no oneofs, nested enums or nested
      // messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.AnyReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Im.ChatRequestType), typeof(global::Im.GameNotificationType), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.LoginRequest), global::Im.LoginRequest.Parser, new[]{ "Token", "Uid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.LoginResponse), global::Im.LoginResponse.Parser, new[]{ "Result", "Description" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.ChatRequest), global::Im.ChatRequest.Parser, new[]{ "Type", "Content", "ReceiveUid" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.ChatResponse), global::Im.ChatResponse.Parser, new[]{ "IsReceived" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.ChatNotification), global::Im.ChatNotification.Parser, new[]{ "Type", "SenderUid", "Content" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.GameNotification), global::Im.GameNotification.Parser, new[]{ "TargetUid", "Type", "Content", "SenderUid", "SenderUsername", "SenderAvatar", "SenderPetBreed", "SenderPetStar", "TargetStar" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.ErrorResponse), global::Im.ErrorResponse.Parser, new[]{ "ErrCode", "ErrMessage" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Im.ImMsg), global::Im.ImMsg.Parser, new[]{ "Id", "Msg" }, null, null, null)
          }));
    }
    #endregion

  }
}
