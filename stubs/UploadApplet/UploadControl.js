// Stand-in for the upload applet (UploadControl.class in ClientUploadControl.jar) that sent the
// files of a job from the browser to the Upload page. A script cannot read a file by the path
// typed on the job page, so the user picks each file (a folder for a data upload) beside its
// path. The files go in blocks as ClientDataModule and FileManager read them: one
// multipart/form-data post with the boundary AaB03x per block to the page itself, the file name
// carrying _size, _block, _blocks, _offset, _length, _header (first block, the header of
// attributes and modification time before the data), _file and _files. The new upload id comes
// back in the redirect of the first block; a failed block leaves its HTTP status in the upload
// id field and the number of the failed file (1 image, 2 print, 3 data) in the progress field.
// Then the page commits the job.
var UploadControl = (function ()
{
    var BOUNDARY = "AaB03x";
    var BLOCK_SIZE = 1048576;
    var settings = null;

    function element (id)
    {
        return document.getElementById (id);
    }

    // Adds a file picker beside each file the job names, unless the upload is over.
    function initialize (options)
    {
        settings = options;
        if (element (settings.progress).value != "")
        {
            return;
        }
        settings.files.forEach (function (file)
        {
            var textBox = element (file.textBox);
            if (textBox != null)
            {
                file.input = document.createElement ("input");
                file.input.type = "file";
                file.input.webkitdirectory = (file.folder && element (settings.isDataUpload).value == "1");
                textBox.parentNode.insertBefore (file.input, textBox.nextSibling);
            }
        });
        element (settings.start).style.display = "";
    }

    // Posts one block and resolves to the request, or to null when it could not be sent.
    function postBlock (name, data, uploadId)
    {
        return new Promise (function (resolve)
        {
            var url = location.pathname + location.search.replace (/&uploadId=[^&]*/, "");
            if (uploadId != "")
            {
                url += "&uploadId=" + uploadId;
            }
            var request = new XMLHttpRequest ();
            request.open ("POST", url);
            request.setRequestHeader ("Content-Type", "multipart/form-data; boundary=" + BOUNDARY);
            request.onload = function () { resolve (request); };
            request.onerror = function () { resolve (null); };
            request.send (new Blob ([
                "--" + BOUNDARY + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + name +
                "\"\r\nContent-Type: application/octet-stream\r\n\r\n", data, "\r\n--" + BOUNDARY + "--\r\n"]));
        });
    }

    // Sends one file of the upload in blocks; resolves to the upload id, or throws the HTTP status
    // of the failed block (0 when the file could not be read or sent).
    async function sendFile (file, name, number, count, uploadId, progress)
    {
        var header = new TextEncoder ().encode ("Attributes=128;LastModified=" + Math.floor (file.lastModified / 1000));
        var size = header.length + file.size;
        var blocks = Math.ceil (size / BLOCK_SIZE);
        for (var block = 0; block < blocks; block++)
        {
            var offset = block * BLOCK_SIZE;
            var length = Math.min (BLOCK_SIZE, size - offset);
            var blockName = name + "_size" + size + "_block" + block + "_blocks" + blocks + "_offset" + offset + "_length" + length;
            var data;
            try
            {
                if (block == 0)
                {
                    blockName += "_header" + header.length;
                    data = new Blob ([header, await file.slice (0, length - header.length).arrayBuffer ()]);
                }
                else
                {
                    data = await file.slice (offset - header.length, offset - header.length + length).arrayBuffer ();
                }
            }
            catch (e)
            {
                throw 0;
            }
            var request = await postBlock (blockName + "_file" + number + "_files" + count, data, uploadId);
            if (request == null || request.status != 200)
            {
                throw (request == null ? 0 : request.status);
            }
            var match = /[?&]uploadId=(\d+)/.exec (request.responseURL);
            if (match != null)
            {
                uploadId = match[1];
            }
            progress (offset + length, size);
        }
        return uploadId;
    }

    // Sends the files in the order image, print, data and lets the page commit the job.
    async function upload ()
    {
        element (settings.start).disabled = true;
        var result = 0;
        for (var i = 0; i < settings.files.length && result == 0; i++)
        {
            var file = settings.files[i];
            if (file.input == null)
            {
                continue;
            }
            var files = Array.prototype.slice.call (file.input.files);
            var showProgress = function (done, total)
            {
                element (file.percent).value = Math.floor (100 * done / total);
                element (file.label).innerText = element (file.percent).value + "%";
            };
            try
            {
                if (files.length == 0)
                {
                    throw 0;
                }
                var uploadId = "";
                for (var f = 0; f < files.length; f++)
                {
                    // A file of a folder goes by its path below the folder.
                    var name = file.input.webkitdirectory ? files[f].webkitRelativePath.replace (/^[^\/]*\//, "") : files[f].name;
                    uploadId = await sendFile (files[f], name, f, files.length, uploadId, showProgress);
                }
                element (file.uploadId).value = uploadId;
            }
            catch (status)
            {
                element (file.uploadId).value = (status == 0 ? "" : status);
                result = i + 1;
            }
        }
        element (settings.progress).value = result;
        element (settings.commit).click ();
    }

    return { initialize: initialize, upload: upload };
}) ();
